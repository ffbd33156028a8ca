/*
 * Paints foam onto a grid of check points. While dragging, each point near the drag point that has
 * no foam yet gets an instance of the prefab, keyed by its coordinates in a dictionary, and
 * progress is reported until a completion rate is reached. RemoveFoam, used by cleaning tools,
 * deletes the foam at points inside a radius. The dictionary entry goes at once, while the object
 * fades or shrinks before it is destroyed. foamCount is the dictionary size, so Start must have
 * run before it or any add or remove is used.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

public class FoamTool : BaseTool {

    [Space]
    [Header("Foam Tool Setting")]
    public ScribbleCheckData checkData;
    public float addFoamCompleteRate = 0.95f;
    public Transform foamPrefab;
    public Transform foamAddContainer;
    /// <summary>
    /// Points in foamAddContainer's local space, taken from checkData by Start and
    /// ResetFoamZonePoints.
    /// </summary>
    List<Vector2> foamZonePoints;
    /// <summary>
    /// Maps a point key built as x-y to the foam spawned there, so each point holds at most one
    /// foam.
    /// </summary>
    Dictionary<string, Transform> foamsDictionary;

    public int foamCount {
        get { return foamsDictionary.Count; }
    }
    [Header("Sound Effect")]
    public AudioClip addFoamSound;
    public AudioClip removeFoamSound;
    public string addFoamSoundPath;
    public string removeFoamSoundPath;
    [Header("Random Offset/Scale")]
    public float randomOffset = 0.25f;
    public float randomScale = 0.5f;

    public UnityEvent onAddComplete;
    public UnityEvent onAddProgress;
    bool m_isComplete = false;
    public float toolProgress;
    public bool m_fadeRemoveEffect = false;

    protected override void Start() {
        base.Start();
        foamZonePoints = checkData.checkPoints;
        foamsDictionary = new Dictionary<string, Transform>();
    }

    public void ResetFoamZonePoints() {
        foamZonePoints = checkData.checkPoints;
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragTool(drag, eventData);
        AddFoam(drag.triggerPos.position);
    }

    /// <summary>
    /// Static so a cleaning tool can cancel whichever FoamTool is current: its animation is reset,
    /// currentTool is cleared, and the default sprite is restored when a used sprite exists.
    /// </summary>
    public static void DisableCurrentFoamTool() {
        if (BaseTool.currentTool != null) {
            if (BaseTool.currentTool is FoamTool) {
                BaseTool.currentTool.ResetAnim();
                var foamTool = BaseTool.currentTool as FoamTool;
                BaseTool.currentTool = null;
                if (foamTool.tool_used_sprite != null) {
                    foamTool.tool_default_Image.sprite = foamTool.m_tool_default_sprite;
                }
            }
        }
    }

    public override void ResetStatus() {
        ResetAnim();
        if(!string.IsNullOrEmpty(dragingToolSoundPath)) {
            AudioManager.Instance.StopMusicByPath(dragingToolSoundPath);
        }
        if (dragingToolSound && !string.IsNullOrEmpty(m_dragingToolSoundId)) {
            AudioManager.Instance.StopMusicByPath(m_dragingToolSoundId);
        }

        if (tool_default_Image) {
            tool_default_Image.sprite = m_tool_default_sprite;
        }
        if (!keepStatus) {
            // Only children recorded in the dictionary are animated away; other children of the
            // container stay.
            for (int i = 0; i < foamAddContainer.childCount; i++) {
                if (foamsDictionary.ContainsValue(foamAddContainer.GetChild(i))) {
                    RemoveFoarmAnim(foamAddContainer.GetChild(i));
                }
            }
            if (BaseTool.currentTool != null) {
                if (BaseTool.currentTool is FoamTool) {
                    BaseTool.currentTool = null;
                }
            }
            ClearFoamData();
            m_isComplete = false;
        }
    }
    public override void InitStatus() {
    }

    public void AddFoam(Vector3 worldPos) {
        Vector2 localPos = foamAddContainer.InverseTransformPoint(worldPos);
        for (int i = 0; i < foamZonePoints.Count; i++) {
            var point = foamZonePoints[i];
            string posKey = point.x + "-" + point.y;
            // A point is filled when the drag is within gridSize.x * 0.01 local units of it; with
            // a gridSize.x of 50 that is 0.5.
            if (!foamsDictionary.ContainsKey(posKey) && Vector2.Distance(localPos, point) < checkData.gridSize.x * 0.01f) {
                Transform foam = GameObject.Instantiate(foamPrefab);
                foam.parent = foamAddContainer;
                foam.localScale = Vector3.zero;
                // z is the child count (which already includes this foam) times -0.01, so each new
                // foam gets a lower z than the ones before it; x and y are jittered by up to
                // randomOffset.
                foam.localPosition = new Vector3(point.x + Random.Range(-randomOffset, randomOffset), point.y + Random.Range(-randomOffset, randomOffset),
                    -foamAddContainer.childCount * 0.01f);
                foam.DOScale(foamPrefab.localScale.x + Random.Range(-randomScale, randomScale), 0.3f);
                foamsDictionary[posKey] = foam;

                if (addFoamSound) {
                    AudioManager.Instance.PlaySoundEffect(addFoamSound, 1, 0);
                } else if (!string.IsNullOrEmpty(addFoamSoundPath)) {
                    AudioManager.Instance.PlaySoundEffect(addFoamSoundPath, 1, 0);
                }

                // Progress is filled points over all check points; with 20 points and the default
                // rate of 0.95, the 19th foam fires onAddComplete.
                float p = (float)foamsDictionary.Count / (float)checkData.checkPoints.Count;
                toolProgress = p;
                onAddProgress.Invoke();
                // onAddComplete fires once until ResetStatus clears m_isComplete, and the return
                // stops filling further points in this call.
                if (!m_isComplete && p >= addFoamCompleteRate) {
                    m_isComplete = true;
                    onAddComplete.Invoke();
                    return;
                }
            }
        }
    }

    public void RemoveFoam(Vector3 worldPos, float radius) {
        Vector2 localPos = foamAddContainer.InverseTransformPoint(worldPos);
        for (int i = 0; i < foamZonePoints.Count; i++) {
            var point = foamZonePoints[i];
            string posKey = point.x + "-" + point.y;
            if (foamsDictionary.ContainsKey(posKey) && Vector2.Distance(localPos, point) < radius) {
                RemoveFoarmAnim(foamsDictionary[posKey]);
                // The entry is removed before the removal tween ends, so foamCount drops
                // immediately.
                foamsDictionary.Remove(posKey);
            }
        }
    }

    void RemoveFoarmAnim(Transform foam ) {
        if (removeFoamSound) {
            AudioManager.Instance.PlaySoundEffect(removeFoamSound, 1, 0);
        } else if (!string.IsNullOrEmpty(removeFoamSoundPath)) {
            AudioManager.Instance.PlaySoundEffect(removeFoamSoundPath, 1, 0);
        }

        if (m_fadeRemoveEffect) {
            // The fade path needs a SpriteRenderer on the foam.
            foam.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() => {
                GameObject.Destroy(foam.gameObject);
            });
        } else {
            foam.DOScale(0, 0.25f).OnComplete(() => {
                GameObject.Destroy(foam.gameObject);
            });
        }
    }

    public void ClearFoamData() {
        foamsDictionary.Clear();
    }

    void OnDisable() {
        OnDragToolEnd(m_drag, null);
    }
}
