/*
 * Drives the level map: nodes after the saved unlocked level are greyed and made untappable, and
 * tapping an active node zooms into it and loads that level's scene. ReloadState runs in Awake and
 * after ResetMapState, taking the highest unlocked index from UnlockManager. OnClick finds the
 * tapped node, plays its voice line and runs OnClickAnim, which shows a block layer, squashes the
 * node and starts LoadNextLv. LoadNextLv stores the level, then scales the container and moves the
 * camera for three seconds before loading the scene and removing the block layer. StartAnim plays
 * the unlock particle on the last unlocked node.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;

public class MapViewController : BaseLevelMapView
{
    // Main Background
    public SpriteRenderer bg;
    public Transform container;

    /// <summary>
    /// 关卡地图的路径
    /// </summary>
    public Transform[] m_levelNodes;

    private List<Transform> m_PathNodes = new List<Transform>();
    // 下一个跳转主题
    private int m_nextLevelIndex;

    // 地图-灰色
    public Sprite mapStatusGray;
    // 地图-未通关
    public Sprite mapStatusUnPlayed;
    // 地图-通关
    public Sprite mapStatusPlayed;

    public Transform sign;

    bool roadHadConner = true;

    bool m_HaveUnlockMap;
    int m_CurrentUnlockMap;
    int m_CurrentLv;
    int m_NextLv;
    public Transform[] lvContainerPos;

    public Particle2DSystem activeParticle;

    private bool m_signMoving = false;
    public GroundScroll m_groundScroll;

    public ParticleSystem m_tapParticle;

    public Transform[] m_stars;
    public Transform[] m_clicks;

    /// <summary>
    /// The highest unlocked node index, set by ReloadState and used by StartAnim to place the
    /// unlock particle.
    /// </summary>
    private int m_levelDone = 0;

    private void Awake()
    {
        ReloadState();
    }

    public void Init()
    {
        InitDO();
    }

    /// <summary>
    /// 加载下一关
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator LoadNextLv()
    {
        UnlockManager.instance.SetCurrentLevel(m_nextLevelIndex);

        float endScale = 1.3f;
        Transform refTF = m_levelNodes[m_nextLevelIndex];

        // Scaling to the final size for a moment gives the node's world position as it will be
        // after the zoom. The scale is then put back so the tween starts from 1.
        container.localScale = Vector3.one * endScale;
        Vector3 refEndPos = new Vector3(refTF.transform.position.x, refTF.transform.position.y, 0);
        container.localScale = Vector3.one;

        container.DOScale(endScale, 3.0f);

        Vector3 endPos = new Vector3(refEndPos.x, refEndPos.y, Camera.main.transform.position.z);

        // The camera target is clamped to this box, so a node at x 1.2 gives a camera x of 0.85.
        float cameraMinX = -0.85f;
        float cameraMaxX = 0.85f;
        float cameraMinY = -1.49f;
        float cameraMaxY = 1.45f;

        if (endPos.x < cameraMinX)
        {
            endPos.x = cameraMinX;
        }

        if (endPos.x > cameraMaxX)
        {
            endPos.x = cameraMaxX;
        }

        if (endPos.y < cameraMinY)
        {
            endPos.y = cameraMinY;
        }

        if (endPos.y > cameraMaxY)
        {
            endPos.y = cameraMaxY;
        }

        Camera.main.transform.DOMove(endPos, 3.0f);

        // Waits for the 3-second scale and move tweens to finish before leaving the map.
        yield return new WaitForSeconds(3.0f);

        GotoNextScene(m_nextLevelIndex);
        // The block layer shown in OnClickAnim is removed only here, so input stays blocked from
        // the tap until the scene load starts.
        BlockLayer.Remove(0);
    }

    /// <summary>
    /// 去到游戏主题
    /// </summary>
    /// <param name="index">主题场景编号</param>
    void GotoNextScene(int index)
    {
        // Node index i loads scene Lv(i+1), so index 0 loads Lv1; an index outside 0 to 6 is
        // logged and nothing is loaded.
        string[] sceneNameList = new string[] { "Lv1", "Lv2", "Lv3", "Lv4", "Lv5", "Lv6", "Lv7" };
        if (index < 0 || index >= sceneNameList.Length)
        {
            Debug.Log("####  GotoNextScene <- Error  ####");
            return;
        }

        Loading.Create(sceneNameList[index], 1);
    }

    // 重置
    public void ResetProgress(){
        m_CurrentUnlockMap = 1;
        ReloadState ();

        StartCoroutine(AnimState ());
        m_HaveUnlockMap = false;
    }

    private void PlayLevelNodeVoice(int index)
    {
        // Node i plays voice voiceIndexList[i], so node 2 plays 5; nodes from index 7 up play
        // none.
        int[] voiceIndexList = new int[] { 3, 4, 5, 6, 7, 8, 9 };
        if (index >= voiceIndexList.Length)
        {
            return;
        }

        GameAudio.Instance.PlayVO(voiceIndexList[index]);
    }

    void OnClick(SpriteLayerInputManager.TouchEvent evt)
    {
        // A value of -1 means the touch hit no level node, and such touches are ignored.
        int index = -1;
        for (int i = 0; i < m_levelNodes.Length; i++)
        {
            if (evt.pointerOnObject == m_levelNodes[i].gameObject)
            {
                index = i;
                break;
            }
        }
        
        if (index == -1)
        {
            return;
        }

        PlayLevelNodeVoice(index);
        m_nextLevelIndex = index;

        StartCoroutine(OnClickAnim(evt.pointerOnObject.transform));
    }

    private IEnumerator OnClickAnim(Transform target)
    {
        BlockLayer.Show("BlockLayer2");

        yield return new WaitForSeconds(.15f);
        GameAudio.Instance.PlayCommonButton();

        Sequence seq = DOTween.Sequence();
        Vector3 baseScale = new Vector3(1, 1, 1);
        float changeScale = 0.13f;
        float during = 0.5f;

        // Squash and stretch: the scale goes to (1.13, 0.87), then (0.87, 1.13), then back to 1,
        // over 0.125 s, 0.125 s and about 0.167 s.
        seq.Append(target.DOScale(new Vector3(baseScale.x + changeScale, baseScale.y - changeScale, 1), during / 4f));
        seq.Append(target.DOScale(new Vector3(baseScale.x - changeScale, baseScale.y + changeScale, 1), during / 4f));
        seq.Append(target.DOScale(new Vector3(baseScale.x, baseScale.y, 1), during / 3f));
        seq.Play();

        yield return new WaitForSeconds(1);

        StartCoroutine(LoadNextLv());
    }

    private void ReloadState()
    {
        // The LevelUnlockAll test step opens every node, and a negative saved value is raised to
        // 0, so node 0 is never greyed here.
        int maxPlayedLv = UnlockManager.instance.GetUnlockMapLevel();

        if(MapManager.Instance.m_testStep == MapManager.TestStep.LevelUnlockAll)
            maxPlayedLv = m_levelNodes.Length - 1;

        if(maxPlayedLv < 0)
            maxPlayedLv = 0;

        m_levelDone = maxPlayedLv;
        Debug.Log("####  had played level = " + maxPlayedLv + "  ####");
        Debug.Log("####  active level node to : " + (maxPlayedLv + 1) + "  ####");

        // Only nodes after the highest unlocked index are greyed, so with 7 nodes and level 2,
        // nodes 3 to 6 are disabled. Nodes at or below that index are not re-enabled here.
        for (int i = maxPlayedLv + 1; i < m_levelNodes.Length; i++)
        {
            InActiveLevelNode(m_levelNodes[i]);
        }
    }

    private void InActiveLevelNode(Transform lvNode)
    {
        // When every level is unlocked, nodes keep their normal sprite and collider.
        if (UnlockManager.instance.GetUnlockAllLevel())
        {
            return;
        }

        // Hiding the sprite, showing the Gray child and disabling the collider make the node look
        // locked and stop touches reaching it. Each node needs a child named Gray.
        lvNode.GetComponent<SpriteRenderer>().enabled = false;
        lvNode.Find("Gray").gameObject.SetActive(true);
        lvNode.GetComponent<Collider2D>().enabled = false;
    }

    private void ActiveLevelNode(Transform lvNode)
    {
        lvNode.GetComponent<SpriteRenderer>().enabled = true;
        lvNode.Find("Gray").gameObject.SetActive(false);
        lvNode.GetComponent<Collider2D>().enabled = true;
    }

    public void ResetMapState()
    {
        Debug.Log("####  Reset Map state  ####");

        // With all levels unlocked, the saved progress is left as it is.
        if (UnlockManager.instance.GetUnlockAllLevel())
        {
            return;
        }

        UnlockManager.instance.ResetMapLevel();
        ReloadState();
    }

    IEnumerator AnimState()
    {
        yield return new WaitForSeconds(0.0f);

        if(m_HaveUnlockMap){
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void InitDO(){
    }

    private bool IsFirstState(){
        bool isFirstState = false;

        return isFirstState;
    }

    public IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(0.5f);

        // This range check stops a saved level beyond the node count from indexing past the array.
        if (m_levelDone >= 0 && m_levelDone < m_levelNodes.Length)
        {
            Transform lvNode = m_levelNodes[m_levelDone];

            MapManager.Instance.m_unlockParticle.transform.position = lvNode.position;
            MapManager.Instance.m_unlockParticle.Play();

            GameAudio.Instance.PlayToolComplete();
        }
    }

    /// <summary>
    /// Reverses InActiveLevelNode for every node, whatever the saved progress.
    /// </summary>
    public void UnlockLevels(){
        for (int i = 0; i < m_levelNodes.Length; i++)
        {
            ActiveLevelNode(m_levelNodes[i]);
        }
    }

    void OnDisable()
    {
    }
}
