/*
 * Lets the player scrub over one or more RenderTexturePainter surfaces by dragging a tool sprite.
 * Coverage is tracked with the PaintCompleteChecker on each painter's object. Each drag move turns
 * the trigger point into screen space with the main camera and feeds it to every painter and
 * checker pair. It then either finishes, once every checker reaches checkOverRate, or reports the
 * averaged progress. Finishing ends all strokes, stops dragging, sends the tool back and calls
 * onComplete at once, without waiting for the return tween.
 */
using System;
using UnityEngine;

public class SpriteScribbleTool : MonoBehaviour
{
    public float checkOverRate = 0.9f;
    public Action onComplete;
    public Action<float> onProgress;
    public Sprite usedSprite;
    public RenderTexturePainter[] painters;
    public GameObject tip;
    public GameObject draggingTip;
    [Header("Sound Effect")]
    public string startDragSoundPath;
    public string dragingToolSoundPath;
    /// <summary>
    /// Index-aligned with painters; filled in Start.
    /// </summary>
    private PaintCompleteChecker[] m_checkers;
    private SpriteDrag m_drag;
    private Sprite m_default;
    private SpriteRenderer m_render;

    private void OnBeginDragAction(SpriteDrag obj)
    {
        if (this.tip != null)
        {
            this.tip.SetActive(false);
        }
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(true);
        }
        if (this.usedSprite != null)
        {
            this.m_render.sprite = this.usedSprite;
        }
        if (!string.IsNullOrEmpty(this.startDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(this.startDragSoundPath, 1f, 0f);
        }
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.PlayMusic(this.dragingToolSoundPath, 1f, true, true);
        }
    }

    private void OnDragAction(SpriteDrag obj)
    {
        Transform triggerPos = obj.triggerPos ? obj.triggerPos : obj.dragTarget;
        // Painters and checkers work in screen coordinates, which requires a camera tagged
        // MainCamera.
        Vector3 position = Camera.main.WorldToScreenPoint(triggerPos.position);
        bool allOver = true;
        float progressSum = 0f;
        for (int i = 0; i < this.painters.Length; i++)
        {
            this.painters[i].Drawing(position, null, false);
            this.m_checkers[i].Drawing(position, null);
            // Every surface must pass on its own. Progresses of 0.95 and 0.85 with a rate of 0.9
            // do not finish.
            if (this.m_checkers[i].Progress < this.checkOverRate)
            {
                allOver = false;
            }
            progressSum += this.m_checkers[i].Progress;
        }
        // With an empty painters array, allOver stays true, so the first drag move finishes the
        // tool.
        if (allOver)
        {
            this.OnOver();
        }
        else if (this.onProgress != null)
        {
            // The average is shifted by (1 − rate), so it reaches 1 at the threshold. An average
            // of 0.6 with a rate of 0.9 reports 0.7.
            this.onProgress((progressSum / ((float)this.painters.Length)) + (1f - this.checkOverRate));
        }
    }

    /// <summary>
    /// Restores the default sprite and calls EndDraw on every painter and checker pair when the
    /// player lets go.
    /// </summary>
    private void OnEndDragAction(SpriteDrag obj)
    {
        this.m_render.sprite = this.m_default;
        for (int i = 0; i < this.painters.Length; i++)
        {
            this.painters[i].EndDraw();
            this.m_checkers[i].EndDraw();
        }
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
        }
    }

    /// <summary>
    /// Unlike the foam tools, this calls onComplete immediately rather than after the return tween.
    /// </summary>
    private void OnOver()
    {
        for (int i = 0; i < this.painters.Length; i++)
        {
            this.painters[i].EndDraw();
            this.m_checkers[i].EndDraw();
        }
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
        }
        this.m_drag.canDrag = false;
        this.m_drag.BackPosition();
        base.transform.localScale = Vector3.one;
        this.m_render.sprite = this.m_default;
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(false);
        }
        if (this.onComplete != null)
        {
            this.onComplete();
        }
    }

    private void Start()
    {
        this.m_drag = base.GetComponent<SpriteDrag>();
        // The renderer is taken from this object, not from the drag target.
        this.m_render = base.GetComponent<SpriteRenderer>();
        this.m_default = this.m_render.sprite;
        this.m_drag.OnDragAction += new Action<SpriteDrag>(this.OnDragAction);
        this.m_drag.OnBeginDragAction += new Action<SpriteDrag>(this.OnBeginDragAction);
        this.m_drag.OnEndDragAction += new Action<SpriteDrag>(this.OnEndDragAction);
        this.m_checkers = new PaintCompleteChecker[this.painters.Length];
        for (int i = 0; i < this.painters.Length; i++)
        {
            // A painter without a PaintCompleteChecker leaves a null entry, which OnDragAction
            // would then dereference.
            this.m_checkers[i] = this.painters[i].GetComponent<PaintCompleteChecker>();
        }
    }
}
