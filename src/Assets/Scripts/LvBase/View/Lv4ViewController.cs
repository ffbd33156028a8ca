/*
 * Drives the level-4 spa steps in the scene. BaseSpaView foam and water callbacks react to tool
 * progress. Each finished tool is disabled, gets a tick through TickController, triggers a
 * level-finish check and unlocks the next tool group through Lv4UIController.ActiveTools, groups 2
 * to 5. The m_lazhi steps give every child of m_lazhisContainer one chosen sprite, then enable
 * drag tools that are counted onto the plate until eight arrive. The m_yaogao steps count covered
 * colliders to drive a progress bar and finish the tool when all are covered.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Lv4ViewController : BaseSpaView
{
    public RenderTexturePainter m_maskPainter;
    public RenderTexturePainter m_oilPainter;
    public PaintCompleteChecker m_oilPainterChecker;
    bool m_oilPainterRunning = false;
    public Transform m_hongzhongContainer;
    public Transform m_yaogaoContainer;
    public Transform m_lazhisContainer;
    public Sprite[] m_lazhiSprites;
    public Transform m_maoContainer;
    public Transform m_dirtyContainer;
    public FingerMoveTipController m_bowlTip;
    public Transform[] m_lazhiTools;
    public Transform m_lazhiToolTop;
    int m_lazhiDragToolComplete = 0;
    int m_YaogaoToolHoverAmout;
    int m_YaogaoToolHoverCount;
    protected override void OnFoamToolStartDoOnce(FoamTool tool)
    {
        GameAudio.Instance.PlayVO(31);
    }

    protected override void OnFoamToolCompleteCall(FoamTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle(true);
    }

    protected override void OnFoamToolBackCall(UGUIDrag drager)
    {
        base.OnFoamToolBackCall(drager);

        // The foam tool's sibling named "Tool_foamClean" takes its place. If that sibling is
        // missing, Find returns null and .gameObject throws.
        GameObject foamCleanTool = drager.transform.parent.Find("Tool_foamClean").gameObject;
        foamCleanTool.SetActive(true);
        drager.gameObject.SetActive(false);
    }

    protected override void OnFoamCleanToolCompleteCall(FoamCleanTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle(true);
        Destroy(m_dirtyContainer.gameObject);
    }

    protected override void OnFoamCleanToolCompleteBackCall(UGUIDrag drager)
    {

        // Disabling the drag stops the finished tool from being used again.
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();

        Lv4UIController uiController = m_spaUI as Lv4UIController;
        uiController.ActiveTools(true, 2);

    }


    protected override void OnWaterCleanToolCompleteCall(FoamCleanTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle(true);
        GameAudio.Instance.PlayVO(28);
    }


    protected override void OnWaterCleanToolCompleteBackCall(UGUIDrag drager)
    {
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();

        Lv4UIController uiController = m_spaUI as Lv4UIController;
        uiController.ActiveTools(true, 3);

    }
    public void OnTuomaolaToolTouch(Transform tool)
    {
        // The tool is marked done only when the popup closes with finish true; closing without
        // finishing leaves it usable.
        Lv4PopupGame popup = BasePopUp.Show<Lv4PopupGame>("Lv4PopupGame");
        popup.SetCloseDelegate(delegate (bool finish)
       {
           Debug.Log("####  close  ####");
           if (finish)
           {
               Debug.Log("####  finish  ####");
               tool.GetComponent<UITouchScale>().enabled = false;
               TickController.Instance.AddTo(tool);
               BaseSalonManager.Instance.CheckLevelFinish();

               Lv4UIController uiController = m_spaUI as Lv4UIController;
               uiController.ActiveTools(true, 4);
           }
        }
        );
    }

    public void OnLazhiIconClick(Transform icon)
    {
        m_spaUI.ShowSideBar2ndCloseOK();

        (m_spaUI as Lv4UIController).OnLazhiIconsClick();

        // Name n selects m_lazhiSprites[n-1], so "1" uses element 0. A name of 0, or one past the
        // array length, throws.
        int idx = int.Parse(icon.name);
        for (int m = 0, n = m_lazhisContainer.childCount; m < n; m++)
        {
            Transform child = m_lazhisContainer.GetChild(m);
            child.GetComponent<SpriteRenderer>().sprite = m_lazhiSprites[idx - 1];
            child.gameObject.SetActive(true);
        }

    }

    public void OnLazhiIconClickCloseCallBack()
    {
        Debug.Log("####  OnLazhiIconClickCloseCallBack  ####");
        StartCoroutine(OnLazhiIconClickCloseCallBackAnim());
    }

    /// <summary>
    /// Shows the plate, waits 1 s, then shows the bowl tip and enables dragging and triggering on
    /// every lazhi tool.
    /// </summary>
    IEnumerator OnLazhiIconClickCloseCallBackAnim()
    {
        m_spaUI.ShowPlate();
        yield return new WaitForSeconds(1f);

        m_bowlTip.gameObject.SetActive(true);
        m_bowlTip.Show(1);
        for (int i = 0; i < m_lazhiTools.Length; i++)
        {
            Transform dragTool = m_lazhiTools[i];
            dragTool.GetComponent<SpriteDrag>().enabled = true;
            dragTool.GetComponent<SpriteCollisionTriggerTool>().enabled = true;
        }
    }

    public void OnLazhiDragToolStart(SpriteCollisionTriggerTool tool)
    {
        // Hides the m_maoContainer child whose name matches the tool, if there is one.
        Transform mao = m_maoContainer.Find(tool.transform.name);
        if (mao)
        {
            mao.gameObject.SetActive(false);
        }
        GameAudio.Instance.PlaySound("Project/cutting_papers1");
    }

    public void OnLazhiDragToolHoverPlate(SpriteCollisionTriggerTool tool)
    {
        // Turning off the collider and dragging ensures each tool is counted once before it is
        // moved onto the plate and faded.
        tool.GetComponent<Collider2D>().enabled = false;
        tool.GetComponent<SpriteDrag>().canDrag = false;
        tool.transform.SetParent(m_spaUI.m_plate);
        m_lazhiDragToolComplete++;

        TransformKit.SpriteFadeOut(tool.transform, 0.5f);
        // Completion fires only when the count equals exactly 8, whatever the length of
        // m_lazhiTools; the count is never reset.
        if (m_lazhiDragToolComplete == 8)
        {
            StartCoroutine(OnLazhiDragToolCompleteAnim(tool));
        }
    }

    IEnumerator OnLazhiDragToolCompleteAnim(SpriteCollisionTriggerTool tool)
    {
        yield return new WaitForSeconds(1f);
        m_spaUI.HidePlate();

        m_lazhiToolTop.GetComponent<UITouchScale>().enabled = false;
        TickController.Instance.AddTo(m_lazhiToolTop);
        BaseSalonManager.Instance.CheckLevelFinish();
        GameAudio.Instance.PlayRandomSound();

        Lv4UIController uiController = m_spaUI as Lv4UIController;
        uiController.ActiveTools(true, 5);

    }

    #region 挤药膏

    public void OnYaogaoToolStart(CollisionTriggerTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.UpdateProgressBar(OnYaogaoToolCalculateProgress(tool));
        m_spaUI.ShowProgressBar();
    }

    public void OnYaogaoToolEnd()
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    void OnYaogaoToolInit(CollisionTriggerTool tool)
    {
        // The total is read lazily from the collider count on first use. If the container is
        // empty, it stays 0 and is read again on the next call.
        if (m_YaogaoToolHoverAmout == 0)
        {
            m_YaogaoToolHoverAmout = tool.collidersContainer.childCount;
            m_YaogaoToolHoverCount = 0;
        }
    }

    float OnYaogaoToolCalculateProgress(CollisionTriggerTool tool)
    {
        OnYaogaoToolInit(tool);

        // The float cast avoids integer division; 3 of 12 gives 0.25.
        return (float)m_YaogaoToolHoverCount / m_YaogaoToolHoverAmout;
    }

    public void OnYaogaoToolHover(CollisionTriggerTool tool)
    {
        OnYaogaoToolHoverOnce(tool.transform);

        StartCoroutine(OnYaogaoToolHoverAnim(tool));
    }

    IEnumerator OnYaogaoToolHoverAnim(CollisionTriggerTool tool)
    {
        // The hovered collider's sprite is revealed and its BoxCollider2D disabled, so that spot
        // cannot count again; the count rises after 0.5 s.
        Transform anceCream = tool.currentCollider.transform;
        anceCream.GetComponent<SpriteRenderer>().enabled = true;
        anceCream.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.5f);

        OnYaogaoToolInit(tool);
        m_YaogaoToolHoverCount++;

        OnYaogaoToolFinishOnce(anceCream);
        OnYaogaoToolUpdateProgress(tool);
    }

    void OnYaogaoToolUpdateProgress(CollisionTriggerTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.UpdateProgressBar(OnYaogaoToolCalculateProgress(tool));

        // The second check keeps 0 == 0 from counting as complete.
        if (m_YaogaoToolHoverCount == m_YaogaoToolHoverAmout && m_YaogaoToolHoverAmout != 0)
        {
            OnYaogaoToolComplete(tool);
            // Removing before adding keeps the handler attached once. If the tool is not being
            // dragged, it finishes now; otherwise it finishes when its drag tween ends, and
            // OnYaogaoToolBack then unsubscribes itself.
            tool.drager.OnTweenOverAction -= OnYaogaoToolBack;
            tool.drager.OnTweenOverAction += OnYaogaoToolBack;
            if (!tool.drager.isDragging)
            {
                OnYaogaoToolBack(tool.drager);
            }
        }

    }

    void OnYaogaoToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnYaogaoToolBack;
        OnYaogaoToolBackCall(drager);
    }

    void OnYaogaoToolHoverOnce(Transform tf)
    {
        GameAudio.Instance.PlayToolDrop();
    }

    void OnYaogaoToolFinishOnce(Transform tf)
    {

    }

    /// <summary>
    /// Hides m_hongzhongContainer, fades every m_yaogaoContainer child over 1 s, and plays voice
    /// 35.
    /// </summary>
    void OnYaogaoToolComplete(CollisionTriggerTool tool)
    {
        m_hongzhongContainer.gameObject.SetActive(false);
        for (int m = 0, n = m_yaogaoContainer.childCount; m < n; m++)
        {
            Transform child = m_yaogaoContainer.GetChild(m);
            TransformKit.SpriteFadeOut(child, 1f);
        }

        GameAudio.Instance.PlayVO(35);
    }

    void OnYaogaoToolBackCall(UGUIDrag drager)
    {
        // Unlike the other steps, this one triggers the level-finish check but does not unlock
        // another tool group.
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    #endregion
}
