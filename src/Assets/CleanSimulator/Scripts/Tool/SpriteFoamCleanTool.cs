/*
 * Drives a draggable cleaning tool that wipes away the foam held by a SpriteFoamTool. Start finds
 * the sibling SpriteDrag, subscribes to its four events and remembers the renderer's starting
 * sprite. Each drag move clamps the drag target's height to maxY and asks foamTool to remove foam
 * near the trigger point. Once the foam tool reports no foam left, Over stops dragging and sends
 * the tool back. When the return tween ends, onComplete fires only if Over has run, and the
 * starting sprite is restored.
 */
using System;
using UnityEngine;

public class SpriteFoamCleanTool : MonoBehaviour
{
    public Sprite used;
    public float triggerRadius = 0.5f;
    public ParticleSystem dragParticle;
    public SpriteFoamTool foamTool;
    public Action onComplete;
    public GameObject tip;
    public GameObject draggingTip;
    public float maxY;
    [Header("Sound Effect")]
    public string startDragSoundPath;
    public string dragingToolSoundPath;
    public string startDragSoundTipPath;
    /// <summary>
    /// Assigned in Start, so every event handler depends on Start having run first.
    /// </summary>
    protected SpriteDrag m_drag;
    private int m_count;
    /// <summary>
    /// Set only by Over; OnTweenBackAction reads it to tell a finished clean from an ordinary drop.
    /// </summary>
    private bool m_isOver;
    /// <summary>
    /// Sprite captured in Start and put back when the return tween finishes.
    /// </summary>
    private Sprite m_default;
    private SpriteRenderer m_render;

    /// <summary>
    /// Shows the in-use sprite, swaps the idle tip for the dragging tip, starts particles and plays
    /// the start sounds. The dragging sound is started by path, and OnEndDragAction or Over stops
    /// it by the same path.
    /// </summary>
    protected virtual void OnBeginDragAction(SpriteDrag drag)
    {
        if (this.used != null)
        {
            this.m_render.sprite = this.used;
        }
        if (this.tip != null)
        {
            this.tip.SetActive(false);
        }
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(true);
        }
        if (this.dragParticle != null)
        {
            this.dragParticle.Play();
        }
        if (!string.IsNullOrEmpty(this.startDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(this.startDragSoundPath, 1f, 0f);
        }
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.PlayMusic(this.dragingToolSoundPath, 1f, true, false);
        }
        if (!string.IsNullOrEmpty(this.startDragSoundTipPath))
        {
            AudioManager.Instance.PlayMusic(this.startDragSoundTipPath, 1f, false, false);
        }
    }

    /// <summary>
    /// Clamps only upward. With maxY 2, a local y of 3.5 becomes 2, and a y of -1 is left alone.
    /// Since maxY defaults to 0, an unset value caps the tool at local y 0.
    /// </summary>
    protected virtual void OnDragAction(SpriteDrag obj)
    {
        Vector3 localPosition = obj.dragTarget.localPosition;
        if (localPosition.y > this.maxY)
        {
            localPosition.y = this.maxY;
        }
        obj.dragTarget.localPosition = localPosition;
        // Unity's implicit Transform-to-bool test falls back to dragTarget when no separate
        // trigger point is assigned.
        Transform triggerPos = obj.triggerPos ? obj.triggerPos : obj.dragTarget;
        // The foam tool converts this world position into its container's local space, so
        // triggerRadius is measured in the container's units.
        this.foamTool.RemoveFoam(triggerPos.position, this.triggerRadius);
        // IsCleanOver is true whenever the foam tool holds no foam, including before any foam was
        // added.
        if (this.foamTool.IsCleanOver())
        {
            this.Over();
        }
    }

    /// <summary>
    /// Stops the loop sound, the dragging tip and the particles. The in-use sprite stays until
    /// OnTweenBackAction restores it.
    /// </summary>
    protected virtual void OnEndDragAction(SpriteDrag drag)
    {
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
        }
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(false);
        }
        if (this.dragParticle != null)
        {
            this.dragParticle.Stop();
        }
    }

    /// <summary>
    /// m_isOver is set before BackPosition, so the flag is already true whenever the return tween's
    /// callback runs.
    /// </summary>
    protected void Over()
    {
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
        }
        this.m_drag.canDrag = false;
        this.m_isOver = true;
        this.m_drag.BackPosition();
        // Unity defers Destroy, so the Collider2D is removed at the end of this frame rather than
        // immediately.
        UnityEngine.Object.Destroy(base.GetComponent<Collider2D>());
        if (this.dragParticle != null)
        {
            this.dragParticle.Stop();
        }
        if (this.tip != null)
        {
            this.tip.SetActive(false);
        }
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(false);
        }
    }

    /// <summary>
    /// Called by SpriteDrag when the return tween ends. onComplete fires only after Over, while a
    /// plain release just restores the default sprite.
    /// </summary>
    private void OnTweenBackAction(SpriteDrag obj)
    {
        if ((this.m_isOver && (this.onComplete != null)))
        {
            this.onComplete();
        }
        this.m_render.sprite = this.m_default;
    }

    /// <summary>
    /// Uses the renderer on dragTarget if one is set, otherwise the one on this object. Reading its
    /// sprite requires that renderer to exist.
    /// </summary>
    private void Start()
    {
        this.m_drag = base.GetComponent<SpriteDrag>();
        this.m_drag.OnTweenBackAction += new Action<SpriteDrag>(this.OnTweenBackAction);
        this.m_drag.OnDragAction += new Action<SpriteDrag>(this.OnDragAction);
        this.m_drag.OnBeginDragAction += new Action<SpriteDrag>(this.OnBeginDragAction);
        this.m_drag.OnEndDragAction += new Action<SpriteDrag>(this.OnEndDragAction);
        if (this.m_drag.dragTarget)
        {
            this.m_render = this.m_drag.dragTarget.GetComponent<SpriteRenderer>();
        }
        else
        {
            this.m_render = base.transform.GetComponent<SpriteRenderer>();
        }
        this.m_default = this.m_render.sprite;
    }
}
