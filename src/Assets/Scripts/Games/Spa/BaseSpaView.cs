/*
 * Drives the spa mini-game: tool scripts call the public handlers here, and they turn each tool's
 * progress into the shared progress bar on m_spaUI, play fades and delayed show/hide changes, and
 * hand each milestone to protected virtual hooks that subclasses override (all empty here). Most
 * tools follow the same order of calls: Start shows and sets the bar, Progress updates it, End
 * hides it, and Complete subscribes a handler to the tool's drager.OnTweenOverAction. That handler
 * removes itself and then calls a "back" hook. Count-based tools (brow, ance, ance cream) compare
 * a hover count with a total read lazily from the tool's collidersContainer. All step state is
 * kept per view instance in private fields that nothing here resets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Base spa view.
/// </summary>
public class BaseSpaView : BaseSalonView
{

    /// <summary>
    /// Most handlers skip their progress-bar work when this is null, so tool steps still run
    /// without a bar; the plate handlers use it without that check.
    /// </summary>
    public BaseSpaUI m_spaUI;
    /// <summary>
    /// Faded to transparent when the foam tool completes; it is tested first, so it may be left
    /// unassigned.
    /// </summary>
    public SpriteRenderer m_dirty;
    /// <summary>
    /// Deactivated when the mask tool completes.
    /// </summary>
    public SpriteRenderer m_freckle;

    #region foam tool

    /// <summary>
    /// The bar shows toolProgress divided by addFoamCompleteRate, clamped to 1, so it fills at the
    /// tool's completion rate rather than at 1. Example: progress 0.3 with rate 0.6 gives 0.5, and
    /// 0.9 gives 1.5, clamped to 1. Because of the early return, the one-time hook also runs only
    /// when m_spaUI is set.
    /// </summary>
    public void OnFoamToolStart(FoamTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.toolProgress;
        progress /= tool.addFoamCompleteRate;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        m_spaUI.UpdateProgressBar(progress);
        m_spaUI.ShowProgressBar();
        // The flag is never cleared, so the start hook fires on the first foam drag of this view's
        // lifetime only.
        if (!m_foamToolStartDoneOnce)
        {
            OnFoamToolStartDoOnce(tool);
            m_foamToolStartDoneOnce = true;
        }
    }

    public void OnFoamToolEnd()
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    /// <summary>
    /// Uses the same normalisation as OnFoamToolStart but leaves the bar's visibility alone.
    /// </summary>
    public void OnFoamToolProgress(FoamTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.toolProgress;
        progress /= tool.addFoamCompleteRate;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        m_spaUI.UpdateProgressBar(progress);
    }

    /// <summary>
    /// Fades the dirt over 0.5 seconds and calls the completion hook; the back hook runs later,
    /// when the drager's return tween ends.
    /// </summary>
    public void OnFoamToolComplete(FoamTool tool)
    {
        // Removing before adding keeps a single subscription even if completion is reported more
        // than once.
        tool.drager.OnTweenOverAction -= OnFoamToolBack; tool.drager.OnTweenOverAction += OnFoamToolBack;
        if (m_dirty)
        {
            m_dirty.DOFade(0, 0.5f);
        }
        OnFoamToolCompleteCall(tool);
    }

    /// <summary>
    /// Unsubscribes before calling the hook, so later tweens of the same drager do not fire it
    /// again; each complete/back handler in this class follows this pattern.
    /// </summary>
    private void OnFoamToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnFoamToolBack;
        OnFoamToolBackCall(drager);
    }

    private bool m_foamToolStartDoneOnce = false;
    protected virtual void OnFoamToolStartDoOnce(FoamTool tool) { }
    protected virtual void OnFoamToolCompleteCall(FoamTool tool) { }
    protected virtual void OnFoamToolBackCall(UGUIDrag drager) { }

    #endregion

    #region detergent tool

    /// <summary>
    /// On the first call it caches the tool's "Normal" child and its drag target, then swaps them:
    /// Normal hidden, target shown. Later calls reuse the cached transforms even if a different
    /// tool is passed.
    /// </summary>
    public void OnFoamCleanToolStart(FoamCleanTool tool)
    {
        if (null == m_foamCleanToolNormal)
        {
            m_foamCleanToolNormal = tool.transform.Find("Normal");
        }
        if (null == m_foamCleanToolTarget)
        {
            m_foamCleanToolTarget = tool.GetComponent<UGUIDrag>().dragTarget;
        }
        // Cancels the delayed restore queued by OnFoamCleanToolEnd, so a quick re-grab within 0.45
        // seconds is not flipped back to the idle look mid-drag. Both coroutines are started
        // together, so checking one covers both.
        if (null != m_foamCleanToolNormalDelay)
        {
            StopCoroutine(m_foamCleanToolNormalDelay);
            StopCoroutine(m_foamCleanToolTargetDelay);
        }
        m_foamCleanToolNormal.gameObject.SetActive(false);
        m_foamCleanToolTarget.gameObject.SetActive(true);
        if (null == m_spaUI)
        {
            return;
        }
        // toolProgress goes to the bar as it is here; only the progress handler clamps it to 1.
        m_spaUI.UpdateProgressBar(tool.toolProgress);
        m_spaUI.ShowProgressBar();
    }

    Transform m_foamCleanToolNormal;
    Transform m_foamCleanToolTarget;
    Coroutine m_foamCleanToolNormalDelay;
    Coroutine m_foamCleanToolTargetDelay;
    /// <summary>
    /// Schedules, 0.45 seconds later, Normal to be shown again and the drag target hidden. It
    /// relies on OnFoamCleanToolStart having filled the cached transforms.
    /// </summary>
    public void OnFoamCleanToolEnd(FoamCleanTool tool)
    {
        m_foamCleanToolNormalDelay = StartCoroutine(OnFoamCleanToolEndSetActiveDelay(m_foamCleanToolNormal.gameObject, true, 0.45f));
        m_foamCleanToolTargetDelay = StartCoroutine(OnFoamCleanToolEndSetActiveDelay(m_foamCleanToolTarget.gameObject, false, 0.45f));
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    /// <summary>
    /// Shared delayed SetActive; the caller keeps the returned Coroutine so Start can stop it.
    /// </summary>
    private IEnumerator OnFoamCleanToolEndSetActiveDelay(GameObject obj, bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(active);
    }

    /// <summary>
    /// toolProgress is treated as a 0..1 fraction directly, with no completion-rate division as in
    /// the foam tool; values over 1 are clamped.
    /// </summary>
    public void OnFoamCleanToolProgress(FoamCleanTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.toolProgress;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        m_spaUI.UpdateProgressBar(progress);
    }

    /// <summary>
    /// The hook runs before the subscription here, the reverse of the foam tool's order.
    /// </summary>
    public void OnFoamCleanToolComplete(FoamCleanTool tool)
    {
        OnFoamCleanToolCompleteCall(tool);
        tool.drager.OnTweenOverAction -= OnFoamCleanToolBack; tool.drager.OnTweenOverAction += OnFoamCleanToolBack;
    }

    private void OnFoamCleanToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnFoamCleanToolBack;
        OnFoamCleanToolCompleteBackCall(drager);
    }

    protected virtual void OnFoamCleanToolCompleteCall(FoamCleanTool tool) { }
    protected virtual void OnFoamCleanToolCompleteBackCall(UGUIDrag drager) { }

    #endregion

    #region water clean tool

    /// <summary>
    /// Receives the same FoamCleanTool type as the detergent step but only drives the bar, without
    /// swapping the tool's visuals.
    /// </summary>
    public void OnWaterCleanToolStart(FoamCleanTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.UpdateProgressBar(tool.toolProgress);
        m_spaUI.ShowProgressBar();
    }

    public void OnWaterCleanToolEnd(FoamCleanTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    public void OnWaterCleanToolProgress(FoamCleanTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.toolProgress;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        m_spaUI.UpdateProgressBar(progress);
    }

    /// <summary>
    /// Same completion pattern as the detergent tool, with its own pair of hooks.
    /// </summary>
    public void OnWaterCleanToolComplete(FoamCleanTool tool)
    {
        OnWaterCleanToolCompleteCall(tool);
        tool.drager.OnTweenOverAction -= OnWaterCleanToolBack; tool.drager.OnTweenOverAction += OnWaterCleanToolBack;
    }

    private void OnWaterCleanToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnWaterCleanToolBack;
        OnWaterCleanToolCompleteBackCall(drager);
    }

    protected virtual void OnWaterCleanToolCompleteCall(FoamCleanTool tool) { }
    protected virtual void OnWaterCleanToolCompleteBackCall(UGUIDrag drager) { }

    #endregion

    #region messy brows droptool

    /// <summary>
    /// Total number of brow colliders, taken lazily from collidersContainer; 0 means not read yet.
    /// </summary>
    private int m_messyBrowDropToolHoverAmout = 0;
    /// <summary>
    /// Number of brows dropped so far; progress is this over the total.
    /// </summary>
    private int m_messyBrowDropToolHoverCount = 0;
    private bool m_messyBrowDropToolStartDoneOnce = false;
    /// <summary>
    /// Minimum gap in seconds between calls of the random-finish hook.
    /// </summary>
    private float m_messyBrowDropToolInterval = 2f;
    /// <summary>
    /// DateTime ticks of the last random-finish call; 0 means no brow has been hovered yet.
    /// </summary>
    private long m_messyBrowDropToolIntervalTime = 0;
    /// <summary>
    /// Reads the total only while it is 0, so the count is not reset after the first read; an empty
    /// container leaves it at 0 and it is read again next time.
    /// </summary>
    private void OnMessyBrowDropToolInit(CollisionTriggerTool tool)
    {
        if (0 == m_messyBrowDropToolHoverAmout)
        {
            m_messyBrowDropToolHoverAmout = tool.collidersContainer.childCount;
            m_messyBrowDropToolHoverCount = 0;
        }
    }
    /// <summary>
    /// Example: 3 dropped of 12 children gives 0.25.
    /// </summary>
    private float OnMessyBrowDropToolCalculateProgress(CollisionTriggerTool tool)
    {
        OnMessyBrowDropToolInit(tool);
        return m_messyBrowDropToolHoverCount / (float)m_messyBrowDropToolHoverAmout;
    }
    /// <summary>
    /// Unlike the foam tool, the one-time hook runs before the null check, so it fires even without
    /// a UI.
    /// </summary>
    public void OnMessyBrowDropToolStart(CollisionTriggerTool tool)
    {
        if (!m_messyBrowDropToolStartDoneOnce)
        {
            OnMessyBrowDropToolStartDoOnce(tool);
            m_messyBrowDropToolStartDoneOnce = true;
        }
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.UpdateProgressBar(OnMessyBrowDropToolCalculateProgress(tool));
        m_spaUI.ShowProgressBar();
    }
    public void OnMessyBrowDropToolEnd()
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }
    private void OnMessyBrowDropToolUpdateProgress(CollisionTriggerTool tool)
    {
        if (null != m_spaUI)
        {
            m_spaUI.UpdateProgressBar(OnMessyBrowDropToolCalculateProgress(tool));
        }
        // The non-zero check keeps an empty container from counting as complete at 0 of 0.
        if (m_messyBrowDropToolHoverCount == m_messyBrowDropToolHoverAmout && 0 != m_messyBrowDropToolHoverAmout)
        {
            OnMessyBrowDropToolComplete(tool);
        }
    }
    private void OnMessyBrowDropToolComplete(CollisionTriggerTool tool)
    {
        OnMessyBrowDropToolCompleteCall(tool);
        tool.drager.OnTweenOverAction -= OnMessyBrowDropToolBack; tool.drager.OnTweenOverAction += OnMessyBrowDropToolBack;
    }
    private void OnMessyBrowDropToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnMessyBrowDropToolBack;
        OnMessyBrowDropToolBackCall(drager);
    }

    /// <summary>
    /// Marks the hovered brow as used and starts its drop animation. It also throttles the
    /// random-finish hook by wall-clock time: ticks are 100 ns each, so multiplying by 1e-7 gives
    /// seconds. Example: 25,000,000 ticks since the last call is 2.5 s, which is over 2, so the
    /// hook fires and the timer restarts. The first hover only records the time.
    /// </summary>
    public void OnMessyBrowDropToolHover(CollisionTriggerTool tool)
    {
        if (0 != m_messyBrowDropToolIntervalTime)
        {
            long ticks = System.DateTime.Now.Ticks - m_messyBrowDropToolIntervalTime;
            float realseconds = ticks * 0.0000001f;
            if (realseconds > m_messyBrowDropToolInterval)
            {
                OnMessyBrowDropToolFinishOneRandomCall(tool);
                m_messyBrowDropToolIntervalTime = System.DateTime.Now.Ticks;
            }
        }
        // Only true on the very first hover, because the branch above sets a new non-zero time
        // whenever it fires.
        if (0 == m_messyBrowDropToolIntervalTime)
        {
            m_messyBrowDropToolIntervalTime = System.DateTime.Now.Ticks;
        }
        // Disabling the collider and filtering it out of tool.colliders (FindAll builds a new
        // array) keeps the same brow from being hovered and counted twice.
        SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer>();
        sr.GetComponent<BoxCollider2D>().enabled = false;
        tool.colliders = System.Array.FindAll(tool.colliders, col => col != tool.currentCollider);
        StartCoroutine(OnMesssBrowDropAnim(tool, sr));
    }

    /// <summary>
    /// After 0.2 s it moves the sprite down 1 unit, turns it 90 degrees and fades it over 2 s. The
    /// count and the completion check happen when those tweens start, so completion can fire while
    /// the last brow is still falling.
    /// </summary>
    IEnumerator OnMesssBrowDropAnim(CollisionTriggerTool tool, SpriteRenderer sr)
    {
        float originY = sr.transform.localPosition.y;
        float originRotateZ = sr.transform.localEulerAngles.z;
        yield return new WaitForSeconds(0.2f);
        sr.transform.DOLocalMoveY(originY - 1f, 2f);
        sr.transform.DOLocalRotate(new Vector3(0, 0, originRotateZ + 90f), 2f);
        OnMessyBrowDropToolInit(tool);
        m_messyBrowDropToolHoverCount++;
        OnMessyBrowDropToolUpdateProgress(tool);
        // Keeps the coroutine alive until the fade tween finishes.
        yield return sr.DOFade(0, 2f).WaitForCompletion();
    }

    protected virtual void OnMessyBrowDropToolStartDoOnce(CollisionTriggerTool tool) { }
    protected virtual void OnMessyBrowDropToolFinishOneRandomCall(CollisionTriggerTool tool) { }
    protected virtual void OnMessyBrowDropToolCompleteCall(CollisionTriggerTool tool) { }
    protected virtual void OnMessyBrowDropToolBackCall(UGUIDrag drager) { }

    #endregion

    #region ance removal tool

    /// <summary>
    /// Same start flow as the brow tool: one-time hook first, then the bar shows the removed-spot
    /// ratio.
    /// </summary>
    public void OnAnceToolStart(CollisionTriggerTool tool)
    {
        if (!m_anceToolStartDoneOnce)
        {
            OnAnceToolStartDoOnce(tool);
            m_anceToolStartDoneOnce = true;
        }
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.UpdateProgressBar(OnAnceToolCalculateProgress(tool));
        m_spaUI.ShowProgressBar();
    }
    public void OnAnceToolEnd()
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    private int m_anceToolHoverAmout = 0;
    private int m_anceToolHoverCount = 0;
    private bool m_anceToolStartDoneOnce = false;
    /// <summary>
    /// Same lazy total as the brow tool, read from this tool's collidersContainer while the total
    /// is still 0.
    /// </summary>
    private void OnAnceToolInit(CollisionTriggerTool tool)
    {
        if (0 == m_anceToolHoverAmout)
        {
            m_anceToolHoverAmout = tool.collidersContainer.childCount;
            m_anceToolHoverCount = 0;
        }
    }

    private float OnAnceToolCalculateProgress(CollisionTriggerTool tool)
    {
        OnAnceToolInit(tool);
        return m_anceToolHoverCount / (float)m_anceToolHoverAmout;
    }

    /// <summary>
    /// Stops dragging and hides the drag target, opens "AncePopup" at the hovered spot, then sends
    /// the tool back to its start position and re-enables it in the same call. The spot's tip arrow
    /// is marked finished whatever the popup later reports; the popup's close flag decides in
    /// OnAnceToolPopupClose whether the spot counts.
    /// </summary>
    public void OnAnceToolHover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(false);
        SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer>();
        AncePopupController popUp = BasePopUp.Show<AncePopupController>("AncePopup", sr.transform);
        popUp.SetCloseDelegate(delegate(bool finish)
            {
                StartCoroutine(OnAnceToolPopupClose(finish, tool));
            });
        tool.drager.BackPosition();
        tool.SetDragEnable(true);
        tool.enabled = true;
        GameObjectBindingTip gbt = tool.currentCollider.GetComponent<GameObjectBindingTip>();
        if (gbt && gbt.m_tip)
        {
            gbt.m_tip.GetComponent<ArrowController>().finish = true;
        }
    }

    /// <summary>
    /// After 0.15 s it shows the drag target again. Only when the popup reports finish does it hide
    /// the spot, add one to the count, call the per-spot hook, update progress and ask the tool to
    /// show its unfinished tip. It reads tool.currentCollider at close time, so the collider must
    /// still be the spot that opened the popup.
    /// </summary>
    public IEnumerator OnAnceToolPopupClose(bool finish, CollisionTriggerTool tool)
    {
        yield return new WaitForSeconds(0.15f);
        tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(true);
        if (finish)
        {
            SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer>();
            sr.GetComponent<BoxCollider2D>().enabled = false;
            sr.gameObject.SetActive(false);
            OnAnceToolInit(tool);
            m_anceToolHoverCount++;
            OnAnceToolFinishOnce(sr);
            OnAnceToolUpdateProgress(tool);
            tool.ShowUnFinishTip();
        }
        // Remove-then-add keeps a single subscription across repeated popup closes.
        tool.drager.OnTweenOverAction -= OnAnceToolTweenBack; tool.drager.OnTweenOverAction += OnAnceToolTweenBack;
    }

    void OnAnceToolTweenBack(UGUIDrag drager)
    {
    }

    /// <summary>
    /// Completion needs every counted spot finished and a non-zero total; the completion hook then
    /// runs once for the last spot.
    /// </summary>
    private void OnAnceToolUpdateProgress(CollisionTriggerTool tool)
    {
        if (null != m_spaUI)
        {
            m_spaUI.UpdateProgressBar(OnAnceToolCalculateProgress(tool));
        }
        if (m_anceToolHoverCount == m_anceToolHoverAmout && 0 != m_anceToolHoverAmout)
        {
            OnAnceToolComplete(tool);
        }
    }

    protected virtual void OnAnceToolFinishOnce(SpriteRenderer sr) { }
    protected virtual void OnAnceToolStartDoOnce(CollisionTriggerTool tool) { }
    protected virtual void OnAnceToolComplete(CollisionTriggerTool tool) { }

    #endregion

    #region ance cream tool

    private int m_anceCreamToolHoverAmout = 0;
    private int m_anceCreamToolHoverCount = 0;
    private void OnAnceCreamToolInit(CollisionTriggerTool tool)
    {
        if (0 == m_anceCreamToolHoverAmout)
        {
            m_anceCreamToolHoverAmout = tool.collidersContainer.childCount;
            m_anceCreamToolHoverCount = 0;
        }
    }

    private float OnAnceCreamToolCalculateProgress(CollisionTriggerTool tool)
    {
        OnAnceCreamToolInit(tool);
        return m_anceCreamToolHoverCount / (float)m_anceCreamToolHoverAmout;
    }

    /// <summary>
    /// The hover hook runs at once; counting waits for the 2-second animation.
    /// </summary>
    public void OnAnceCreamToolHover(CollisionTriggerTool tool)
    {
        OnAnceCreamToolHoverOnce(tool.transform);
        StartCoroutine(OnAnceCreamToolHoverAnim(tool));
    }

    /// <summary>
    /// Shows the cream sprite and disables its collider at once so the spot cannot be creamed
    /// twice. After 2 s it hides the optional "finish" child, fades the cream over 1 s and counts
    /// the spot.
    /// </summary>
    IEnumerator OnAnceCreamToolHoverAnim(CollisionTriggerTool tool)
    {
        Transform anceCream = tool.currentCollider.transform;
        anceCream.GetComponent<SpriteRenderer>().enabled = true;
        anceCream.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(2f);
        Transform ance = anceCream.Find("finish");
        if (null != ance)
        {
            ance.gameObject.SetActive(false);
        }
        anceCream.SpriteFadeOut(1f);
        OnAnceCreamToolInit(tool);
        m_anceCreamToolHoverCount++;
        OnAnceCreamToolFinishOnce(anceCream);
        OnAnceCreamToolUpdateProgress(tool);
    }

    /// <summary>
    /// On completion the back handler is subscribed. If the tool is not being dragged at that
    /// moment, it is called directly rather than left waiting for OnTweenOverAction.
    /// </summary>
    private void OnAnceCreamToolUpdateProgress(CollisionTriggerTool tool)
    {
        if (null != m_spaUI)
        {
            m_spaUI.UpdateProgressBar(OnAnceCreamToolCalculateProgress(tool));
        }
        if (m_anceCreamToolHoverCount == m_anceCreamToolHoverAmout && 0 != m_anceCreamToolHoverAmout)
        {
            OnAnceCreamToolComplete(tool);
            tool.drager.OnTweenOverAction -= OnAnceCreamToolBack; tool.drager.OnTweenOverAction += OnAnceCreamToolBack;
            if (!tool.drager.isDragging)
            {
                OnAnceCreamToolBack(tool.drager);
            }
        }
    }

    private void OnAnceCreamToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnAnceCreamToolBack;
        OnAnceCreamToolBackCall(drager);
    }

    protected virtual void OnAnceCreamToolHoverOnce(Transform tf) { }
    protected virtual void OnAnceCreamToolFinishOnce(Transform tf) { }
    protected virtual void OnAnceCreamToolComplete(CollisionTriggerTool tool) { }
    protected virtual void OnAnceCreamToolBackCall(UGUIDrag drager) { }

    #endregion

    #region mask touchtool

    /// <summary>
    /// Opens "MaskSpaPopup" at the touched object. On close, whatever the finish flag, the touch
    /// component is disabled so it cannot open again, and the hook gets the touched transform.
    /// </summary>
    public void OnMaskToolTouchDown(UITouchScale touch)
    {
        MakeMaskPopupController popUp = BasePopUp.Show<MakeMaskPopupController>("MaskSpaPopup", touch.transform);
        popUp.SetCloseDelegate(delegate(bool finish)
        {
            touch.enabled = false;
            OnMaskToolPopupFinishCloseCall(touch.transform);
        });
    }

    #endregion

    #region mask tool

    /// <summary>
    /// The mask step fills only the first half of the bar: check.Progress over completeRate,
    /// clamped to 1, then halved. Example: 0.4 over 0.8 gives 0.5, shown as 0.25. The mask clean
    /// step fills the second half.
    /// </summary>
    public void OnMaskToolStart(ScribbleTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.check.Progress;
        progress /= tool.completeRate;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        progress*=0.5f;
        m_spaUI.UpdateProgressBar(progress);
        m_spaUI.ShowProgressBar();
    }

    public void OnMaskToolEnd()
    {
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    public void OnMaskToolProgress(ScribbleTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.check.Progress;
        progress /= tool.completeRate;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        progress *= 0.5f;
        m_spaUI.UpdateProgressBar(progress);
    }

    /// <summary>
    /// Besides the usual subscription and hook, this hides the freckle sprite.
    /// </summary>
    public void OnMaskToolComplete(ScribbleTool tool)
    {
        tool.drager.OnTweenOverAction -= OnMaskToolBack; tool.drager.OnTweenOverAction += OnMaskToolBack;
        OnMaskToolCompleteCall(tool);
        m_freckle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the scribble check so a later mask pass starts from zero; the ScribbleTool must be on
    /// the same object as the drager.
    /// </summary>
    private void OnMaskToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnMaskToolBack;
        OnMaskToolBackCall(drager);
        drager.GetComponent<ScribbleTool>().check.Reset();
    }

    protected virtual void OnMaskToolPopupFinishCloseCall(Transform tool) { }
    protected virtual void OnMaskToolCompleteCall(ScribbleTool tool) { }
    protected virtual void OnMaskToolBackCall(UGUIDrag drager) { }

    #endregion

    #region mask clean tool

    /// <summary>
    /// Same cached visual swap and restore cancelling as the detergent tool. The bar maps
    /// check.Progress into the upper half: 0.5 + p * 0.5, so p = 0.6 shows 0.8, continuing from
    /// where the mask step ended.
    /// </summary>
    public void OnMaskCleanToolStart(ScribbleCleanTool tool)
    {
        if (null == m_maskCleanToolNormal)
        {
            m_maskCleanToolNormal = tool.transform.Find("Normal");
        }
        if (null == m_maskCleanToolTarget)
        {
            m_maskCleanToolTarget = tool.GetComponent<UGUIDrag>().dragTarget;
        }
        if (null != m_maskCleanToolNormalDelay)
        {
            StopCoroutine(m_maskCleanToolNormalDelay);
            StopCoroutine(m_maskCleanToolTargetDelay);
        }
        m_maskCleanToolNormal.gameObject.SetActive(false);
        m_maskCleanToolTarget.gameObject.SetActive(true);
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.check.Progress;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        progress = 0.5f + progress * 0.5f;
        m_spaUI.UpdateProgressBar(progress);
        m_spaUI.ShowProgressBar();
    }

    Transform m_maskCleanToolNormal;
    Transform m_maskCleanToolTarget;
    Coroutine m_maskCleanToolNormalDelay;
    Coroutine m_maskCleanToolTargetDelay;
    /// <summary>
    /// Same 0.45-second delayed restore as OnFoamCleanToolEnd, on the mask clean tool's cached
    /// transforms.
    /// </summary>
    public void OnMaskCleanToolEnd(ScribbleCleanTool tool)
    {
        m_maskCleanToolNormalDelay = StartCoroutine(OnMaskCleanToolEndSetActiveDelay(m_maskCleanToolNormal.gameObject, true, 0.45f));
        m_maskCleanToolTargetDelay = StartCoroutine(OnMaskCleanToolEndSetActiveDelay(m_maskCleanToolTarget.gameObject, false, 0.45f));
        if (null == m_spaUI)
        {
            return;
        }
        m_spaUI.HideProgressBar();
    }

    private IEnumerator OnMaskCleanToolEndSetActiveDelay(GameObject obj, bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        obj.SetActive(active);
    }

    public void OnMaskCleanToolProgress(ScribbleCleanTool tool)
    {
        if (null == m_spaUI)
        {
            return;
        }
        float progress = tool.check.Progress;
        if (progress > 1)
        {
            progress = 1.0f;
        }
        progress = 0.5f + progress * 0.5f;
        m_spaUI.UpdateProgressBar(progress);
    }

    /// <summary>
    /// Same completion pattern as the other drag tools, with the mask clean hooks.
    /// </summary>
    public void OnMaskCleanToolComplete(ScribbleCleanTool tool)
    {
        tool.drager.OnTweenOverAction -= OnMaskCleanToolBack; tool.drager.OnTweenOverAction += OnMaskCleanToolBack;
        OnMaskCleanToolCompleteCall(tool);
    }

    private void OnMaskCleanToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnMaskCleanToolBack;
        OnMaskCleanToolCompleteBackCall(drager);
    }

    protected virtual void OnMaskCleanToolCompleteCall(ScribbleCleanTool tool) { }
    protected virtual void OnMaskCleanToolCompleteBackCall(UGUIDrag drager) { }
    #endregion

    #region eye mask tool

    /// <summary>
    /// Only the first clicked transform is kept; it is passed later to the hook that runs when both
    /// masks reach the plate.
    /// </summary>
    public void OnEyeMaskToolClick(Transform tool)
    {
        if (null == m_eyeMaskTouch)
        {
            m_eyeMaskTouch = tool;
        }
        OnEyeMaskToolClickCallBack(tool);
    }
    public void OnEyeMaskToolStart(CollisionTriggerTool tool) { }
    public void OnEyeMaskToolEnd(CollisionTriggerTool tool) { }

    /// <summary>
    /// Counts distinct eye masks opened; completion fires when it reaches exactly 2.
    /// </summary>
    private int m_eyeMaskToolComplete = 0;
    private Transform m_eyeMaskTouch = null;
    /// <summary>
    /// Colliders already handled, created on first hover; the linear scan below turns repeat hovers
    /// into no-ops.
    /// </summary>
    private List<Transform> m_hadHoverEyeMaskTFs = null;
    /// <summary>
    /// For each new eye collider it hides the collider object and attaches an image to its parent.
    /// The replace callback then makes that image the parent's default sprite, disables the parent
    /// collider and marks any tip arrow finished.
    /// </summary>
    public void OnEyeMaskToolHover(CollisionTriggerTool tool)
    {
        if (null == m_hadHoverEyeMaskTFs)
        {
            m_hadHoverEyeMaskTFs = new List<Transform>();
        }
        for (int i = 0; i < m_hadHoverEyeMaskTFs.Count; i++)
        {
            if (m_hadHoverEyeMaskTFs[i] == tool.currentCollider.transform)
            {
                return;
            }
        }
        m_hadHoverEyeMaskTFs.Add(tool.currentCollider.transform);
        tool.currentCollider.transform.gameObject.SetActive(false);
        // Open mask
        ToolHoverAttachHelper helper = new ToolHoverAttachHelper();
        // The tool's object name must parse as an integer, or int.Parse throws. Example: a tool
        // named "0" loads "Lv1/eyemask/1.png".
        int maskIndex = int.Parse(tool.transform.name) + 1;
        string path = StringKit.CombineString("Lv1/eyemask/", maskIndex.ToString(), ".png");
        helper.AttachGameObject(tool, tool.currentCollider.transform.parent.gameObject, true, path, this);
        helper.SetFinishCallBack(delegate()
            {
                
            });
        helper.SetReplaceCallBack(delegate()
            {
                GameObject go = tool.currentCollider.transform.parent.gameObject;
                go.GetComponent<SpriteCollisionTriggerTool>().SetDefaultSprite(go.GetComponent<SpriteRenderer>().sprite);
                go.GetComponent<Collider2D>().enabled = false;
                GameObjectBindingTip gbt = tool.currentCollider.GetComponent<GameObjectBindingTip>();
                if (gbt && gbt.m_tip)
                {
                    gbt.m_tip.GetComponent<ArrowController>().finish = true;
                }
            });
        // Only distinct colliders reach here, so the second new one triggers completion once;
        // further ones push the count past 2 without firing again.
        m_eyeMaskToolComplete++;
        // open mask complete
        if (m_eyeMaskToolComplete == 2)
        {
            OnEyeMaskToolCompleteCall(tool);
        }
    }

    /// <summary>
    /// Subscribes the back handler, calls the all-complete hook, then blocks input and starts an
    /// automatic bar run. The 5 passed to AutoProgressBar matches the 5-second wait in the
    /// animation that removes the block.
    /// </summary>
    void OnEyeMaskToolCompleteCall(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnEyeMaskToolBack; tool.drager.OnTweenOverAction += OnEyeMaskToolBack;
        OnEyeMaskToolAllCompleteCallBack(tool.drager);

        if (null != m_spaUI)
        {
            BlockLayer.Show("BlockLayer2");
            m_spaUI.UpdateProgressBar(0);
            m_spaUI.ShowProgressBar();
            m_spaUI.AutoProgressBar(5);
        }
        StartCoroutine(OnEyeMaskToolCompleteAnim(tool));
    }

    private void OnEyeMaskToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnEyeMaskToolBack;
        OnEyeMaskToolBackCall(drager);
    }

    protected virtual void OnEyeMaskToolBackCall(UGUIDrag drager) { }

    /// <summary>
    /// After 5 s it unblocks input, shows the plate and hides the bar. It re-enables the parent
    /// colliders the replace callback disabled, so the masks can be dragged to the plate, and calls
    /// the hook 0.5 s later.
    /// </summary>
    IEnumerator OnEyeMaskToolCompleteAnim(CollisionTriggerTool tool)
    {
        yield return new WaitForSeconds(5);
        BlockLayer.Remove();
        if (null != m_spaUI)
        {
            m_spaUI.ShowPlate();
            m_spaUI.HideProgressBar(0.25f);
        }
        for (int i = 0; i < m_hadHoverEyeMaskTFs.Count; i++)
        {
            m_hadHoverEyeMaskTFs[i].transform.parent.GetComponent<Collider2D>().enabled = true;
        }
        PerformKit.performWithDelay(delegate()
        {
            OnEyeMaskToolAllCompleteAfterBowlShowCallBack(tool.drager);
        }, 0.5f);
    }

    /// <summary>
    /// Freezes the mask (collider and dragging off), parents it under the UI plate and fades it out
    /// over 0.5 s. The second arrival triggers completion.
    /// </summary>
    public void OnEyeMaskDragToolHoverPlate(SpriteCollisionTriggerTool tool)
    {
        tool.GetComponent<Collider2D>().enabled = false;
        tool.GetComponent<SpriteDrag>().canDrag = false;
        tool.transform.SetParent(m_spaUI.m_plate);
        m_eyeMaskDragToolComplete++;
        tool.transform.SpriteFadeOut(0.5f);
        if (m_eyeMaskDragToolComplete == 2)
        {
            OnEyeMaskDragToolCompleteCall(tool);
        }
    }

    private int m_eyeMaskDragToolComplete = 0;
    /// <summary>
    /// Passes the transform stored by the first OnEyeMaskToolClick, which stays null if no click
    /// happened.
    /// </summary>
    private void OnEyeMaskDragToolCompleteCall(SpriteCollisionTriggerTool tool)
    {
        OnEyeMaskToolHoverPlateAllCompleteCallBack(m_eyeMaskTouch);
        StartCoroutine(OnEyeMaskDragToolCompleteAnim(tool));
    }

    /// <summary>
    /// Hides the plate one second after both masks have landed.
    /// </summary>
    IEnumerator OnEyeMaskDragToolCompleteAnim(SpriteCollisionTriggerTool tool)
    {
        yield return new WaitForSeconds(1);
        m_spaUI.HidePlate();
    }

    protected virtual void OnEyeMaskToolClickCallBack(Transform tool) { }
    protected virtual void OnEyeMaskToolAllCompleteCallBack(UGUIDrag drager) { }
    protected virtual void OnEyeMaskToolAllCompleteAfterBowlShowCallBack(UGUIDrag drager) { }
    protected virtual void OnEyeMaskToolHoverPlateAllCompleteCallBack(Transform tool) { }
    #endregion

    #region dryer
    public void OnDryerToolStart(CollisionTriggerTool tool) { }
    public void OnDryerToolEnd(CollisionTriggerTool tool) { }

    /// <summary>
    /// The hover hook runs immediately; the drying itself is the timed coroutine below.
    /// </summary>
    public void OnDryerToolHover(CollisionTriggerTool tool)
    {
        OnDryerToolHoverCallBack(tool);
        StartCoroutine(OnDrayerToolHoverAnim(tool));
    }

    /// <summary>
    /// Blocks input for a fixed 6 seconds, then finishes the step.
    /// </summary>
    IEnumerator OnDrayerToolHoverAnim(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(6f);
        BlockLayer.Remove();
        OnDryerToolFinish(tool);
    }

    /// <summary>
    /// Same as ance cream completion: subscribe the back handler, and call it at once if the tool
    /// is no longer being dragged.
    /// </summary>
    private void OnDryerToolFinish(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnDryerToolBack; tool.drager.OnTweenOverAction += OnDryerToolBack;
        OnDryerToolFinishCallBack(tool.transform);
        if (!tool.drager.isDragging)
        {
            OnDryerToolBack(tool.drager);
        }
    }

    private void OnDryerToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnDryerToolBack;
        OnDryerToolDropCallBack(drager);
    }

    protected virtual void OnDryerToolHoverCallBack(CollisionTriggerTool tool) { }
    protected virtual void OnDryerToolFinishCallBack(Transform tool) { }
    protected virtual void OnDryerToolDropCallBack(UGUIDrag drager) { }
    #endregion
}
