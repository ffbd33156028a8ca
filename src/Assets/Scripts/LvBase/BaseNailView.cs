/*
 * Drives three tool steps, Dirty Zhijia, Zhouwen and Posun Zhijia, turning a dragged tool's
 * hovering over colliders into progress and completion callbacks. Each step shows the UI progress
 * bar on start and hides it after 0.5 s on end. Both Zhijia steps keep one ToolHoverFade per
 * hovered sprite and sum their progress over five targets. When the fifth target finishes they
 * fire a complete hook, then a back-call hook once the tool's return tween ends. Zhouwen uses a
 * single fade that, once full, runs a timed five-second fade-out of two child sprites. Subclasses
 * react through the empty virtual hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class BaseNailView :BaseSalonView
{
    public BaseNailUI m_nailUI;

    /// <summary>
    /// One ToolHoverFade per distinct target GameObject, added lazily as the tool hovers new
    /// sprites.
    /// </summary>
    ArrayList m_dirtyZhijiaToolHoverFades = new ArrayList();
    /// <summary>
    /// Counts targets whose fade has finished; reaching 5 completes the step.
    /// </summary>
    int dirtyZhijiaCount = 0;
    /// <summary>
    /// Makes OnDirtyZhijiaToolStartDoOnce run on the first start only.
    /// </summary>
    bool m_dirtyZhijiaToolStartDoneOnce = false;

    ToolHoverFade m_zhouwenToolHoverFade;
    /// <summary>
    /// This sprite and the Quzhoushui one are looked up once, under the collider first hovered, and
    /// reused afterwards.
    /// </summary>
    SpriteRenderer m_zhouwenToolHoverZhouwen;
    SpriteRenderer m_zhouwenToolHoverQuzhoushui;
    /// <summary>
    /// Last progress reported by the Zhouwen fade, shown again whenever the tool starts.
    /// </summary>
    float m_zhouwenToolProgress = 0;
    bool m_zhouwenToolStartDoneOnce = false;

    ArrayList m_posunZhijiaToolHoverFades = new ArrayList();
    int posunZhijiaCount = 0;
    bool m_posunZhijiaToolStartDoneOnce = false;

    void ShowNailFinishParticle(Vector3 pos)
    {
    }

    public void OnDirtyZhijiaToolStart(CollisionTriggerTool tool)
    {
        // Without a UI the whole start is skipped, including the once-only hook; the Zhouwen and
        // Posun steps run their hook before this check instead.
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.UpdateProgressBar(GetDirtyZhijiaProgress());
        m_nailUI.ShowProgressBar();
        if (!m_dirtyZhijiaToolStartDoneOnce)
        {
            OnDirtyZhijiaToolStartDoOnce(tool.transform);
            m_dirtyZhijiaToolStartDoneOnce = true;
        }
    }

    public void OnDirtyZhijiaToolEnd()
    {
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.HideProgressBar(0.5f);
    }

    /// <summary>
    /// Returns the cached fade whose target is the same GameObject as target, or creates and caches
    /// a new one. The new fade's callbacks capture this target and the tool passed on creation.
    /// Later finishes for this target therefore report through that tool.
    /// </summary>
    ToolHoverFade GetDirtyZhijiaToolHoverFade(SpriteRenderer target, CollisionTriggerTool tool)
    {
        ToolHoverFade thf = null;
        if (m_dirtyZhijiaToolHoverFades == null)
        {
            return thf;
        }
        for (int i = 0; i < m_dirtyZhijiaToolHoverFades.Count; i++)
        {
            ToolHoverFade temp = (ToolHoverFade)m_dirtyZhijiaToolHoverFades[i];
            if (temp.m_target.gameObject == target.gameObject)
            {
                thf = temp;
                break;
            }
        }
        if (thf == null)
        {
            thf = new ToolHoverFade();
            thf.m_target = target;
            thf.m_keepTime = 1;
            thf.m_isFade = true;
            thf.m_finishProgress = 0.2f;
			thf.m_progressUpdateAction = (float progress) =>
            {
                UpdateDirtyZhijiaProgressBar();
            };
			thf.m_progressFinishAction = () =>
            {
                ShowNailFinishParticle(target.transform.position);
                // Counted before OnDirtyZhijiaToolFinsh, so that method already sees this target
                // in the total.
                dirtyZhijiaCount++;

                OnDirtyZhijiaToolFinsh(tool);
            };
            m_dirtyZhijiaToolHoverFades.Add(thf);
        }
        return thf;
    }

    public void OnDirtyZhijiaToolHover(CollisionTriggerTool tool)
    {
        SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer>();
        ToolHoverFade thf = GetDirtyZhijiaToolHoverFade(sr, tool);
        if (thf != null)
        {
            thf.OnHover();
        }
    }

    /// <summary>
    /// Each fade adds a fifth of its progress, a fixed five-target total however many fades exist.
    /// Example: fades at 1, 1 and 0.5 give 0.2 + 0.2 + 0.1 = 0.5. With no fades yet the result is
    /// 0.
    /// </summary>
    float GetDirtyZhijiaProgress()
    {
        float progress = 0;
        int totalCount = 5;
        for (int i = 0; i < m_dirtyZhijiaToolHoverFades.Count; i++)
        {
            ToolHoverFade ff = (ToolHoverFade)m_dirtyZhijiaToolHoverFades[i];
            progress += ff.m_progress / totalCount;
        }
        return progress;
    }

    void UpdateDirtyZhijiaProgressBar()
    {
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.UpdateProgressBar(GetDirtyZhijiaProgress());
    }

    void OnDirtyZhijiaToolFinsh(CollisionTriggerTool tool)
    {
        // The per-target hook and the arrow's finish flag run on every finished target, before the
        // count check.
        OnDirtyZhijiaToolCompleteOnce(tool.transform);
        if (null != tool.currentTip)
        {
            Transform arrow = tool.currentTip;
            if (arrow)
            {
                arrow.GetComponent<ArrowController>().finish = true;
            }
        }

        // Equality means the complete hook fires when the fifth target finishes and not for any
        // later count.
        if (dirtyZhijiaCount == 5)
        {
            // Removing first keeps the handler from being subscribed twice to the same drager.
            tool.drager.OnTweenOverAction -= OnDirtyZhijiaToolFinish;
            tool.drager.OnTweenOverAction += OnDirtyZhijiaToolFinish;
            OnDirtyZhijiaToolComplete(tool.transform);
        }
    }

    void OnDirtyZhijiaToolFinish(UGUIDrag drager)
    {
        // Unsubscribes itself so the back-call hook runs once per completion, not on every later
        // return tween.
        drager.OnTweenOverAction -= OnDirtyZhijiaToolFinish;
        OnDirtyZhijiaToolBackCall(drager);
    }

    /// <summary>
    /// Empty hooks for subclasses; the base view does nothing at these points.
    /// </summary>
    protected virtual void OnDirtyZhijiaToolStartDoOnce(Transform tool)
	{
	}

    protected virtual void OnDirtyZhijiaToolCompleteOnce(Transform tool)
    {
    }

    protected virtual void OnDirtyZhijiaToolComplete(Transform tool)
	{
	}

    protected virtual void OnDirtyZhijiaToolBackCall(UGUIDrag drager)
	{
	}

    public void OnZhouwenToolStart()
    {
        // Here the once-only hook runs before the UI check, so it fires even when m_nailUI is
        // null.
        if (!m_zhouwenToolStartDoneOnce)
        {
            OnZhouwenToolStartDoOnce();
            m_zhouwenToolStartDoneOnce = true;
        }
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.UpdateProgressBar(m_zhouwenToolProgress);
        m_nailUI.ShowProgressBar();
    }

    public void OnZhouwenToolEnd()
    {
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.HideProgressBar(0.5f);
    }

    public void OnZhouwenToolHover(CollisionTriggerTool tool)
    {
        // Built on the first hover only; later hovers reuse it whatever collider the tool is
        // touching.
        if (m_zhouwenToolHoverFade == null)
        {
            m_zhouwenToolHoverFade = new ToolHoverFade();
            Transform p = tool.currentCollider.transform;
            if (null == m_zhouwenToolHoverZhouwen)
            {
                m_zhouwenToolHoverZhouwen = p.Find("Zhouwen").GetComponent<SpriteRenderer>();
            }
            if (null == m_zhouwenToolHoverQuzhoushui)
            {
                m_zhouwenToolHoverQuzhoushui = p.Find("Quzhoushui").GetComponent<SpriteRenderer>();
            }
            // Progress is tracked on the Quzhoushui sprite without fading it, and finishes only at
            // full progress 1.
            m_zhouwenToolHoverFade.m_target = m_zhouwenToolHoverQuzhoushui;
            m_zhouwenToolHoverFade.m_isFade = false;
            m_zhouwenToolHoverFade.m_finishProgress = 1;
            m_zhouwenToolHoverFade.m_progressUpdateAction = (float progress) =>
            {
                m_zhouwenToolProgress = progress;
                m_nailUI.UpdateProgressBar(progress);
            };
            m_zhouwenToolHoverFade.m_progressFinishAction = () =>
            {
                // Completion order: the complete hook, then the subscription to the return tween,
                // then the timed fade-out coroutine.
                OnZhouwenToolComplete(tool.transform);
                tool.drager.OnTweenOverAction -= OnZhouwenToolFinish;
                tool.drager.OnTweenOverAction += OnZhouwenToolFinish;
                StartCoroutine(OnZhouwenToolFinishFadeOutAll(tool.drager));
            };
        }
        m_zhouwenToolHoverFade.OnHover();
    }

    void OnZhouwenToolFinish(UGUIDrag drager)
    {
        // Only removes itself; the back-call hook comes from OnZhouwenToolFinishFadeOutAll
        // instead.
        drager.OnTweenOverAction -= OnZhouwenToolFinish;
    }

    /// <summary>
    /// Blocks input on BlockLayer2, sends the tool back, hides the bar and stops tool sounds. After
    /// 0.5 s the bar restarts at 0 and AutoProgressBar(5) runs alongside five-second fade-outs of
    /// both sprites. After those 5 s the bar hides, the block lifts and the back-call hook runs,
    /// about 5.5 s after completion.
    /// </summary>
    IEnumerator OnZhouwenToolFinishFadeOutAll(UGUIDrag drager)
    {
        BlockLayer.Show("BlockLayer2");
        drager.BackPosition();
        m_nailUI.HideProgressBar(0);
        drager.GetComponent<BaseTool>().StopSounds();
        yield return new WaitForSeconds(0.5f);
        m_nailUI.ShowProgressBar();
        m_nailUI.UpdateProgressBar(0);
        m_nailUI.AutoProgressBar(5);
        TransformKit.SpriteFadeOut(m_zhouwenToolHoverZhouwen.transform, 5);
        TransformKit.SpriteFadeOut(m_zhouwenToolHoverQuzhoushui.transform, 5);
        yield return new WaitForSeconds(5);
        m_nailUI.HideProgressBar(0);
        BlockLayer.Remove();
        OnZhouwenToolBackCall(drager);
    }

    protected virtual void OnZhouwenToolStartDoOnce()
    {
    }

    protected virtual void OnZhouwenToolComplete(Transform tool)
	{
	}

    protected virtual void OnZhouwenToolBackCall(UGUIDrag drager)
	{
	}

    /// <summary>
    /// Same flow as the Dirty Zhijia step with its own cache, count and hooks, except that the
    /// once-only hook runs before the UI check.
    /// </summary>
    public void OnPosunZhijiaToolStart(CollisionTriggerTool tool)
    {
        if (!m_posunZhijiaToolStartDoneOnce)
        {
            OnPosunZhijiaToolStartDoOnce(tool.transform);
            m_posunZhijiaToolStartDoneOnce = true;
        }
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.UpdateProgressBar(GetPosunZhijiaProgress());
        m_nailUI.ShowProgressBar();
    }
    public void OnPosunZhijiaToolEnd()
    {
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.HideProgressBar(0.5f);
    }
    ToolHoverFade GetPosunZhijiaToolHoverFade(SpriteRenderer target, CollisionTriggerTool tool)
    {
        ToolHoverFade thf = null;
        if (m_posunZhijiaToolHoverFades == null)
        {
            return thf;
        }
        for (int i = 0; i < m_posunZhijiaToolHoverFades.Count; i++)
        {
            ToolHoverFade temp = (ToolHoverFade)m_posunZhijiaToolHoverFades[i];
            if (temp.m_target.gameObject == target.gameObject)
            {
                thf = temp;
                break;
            }
        }
        if (thf == null)
        {
            thf = new ToolHoverFade();
            thf.m_target = target;
            thf.m_keepTime = 1;
            thf.m_isFade = true;
            thf.m_finishProgress = 0.2f;
			thf.m_progressUpdateAction = (float progress) =>
            {
                UpdatePosunZhijiaProgressBar();
            };
			thf.m_progressFinishAction = () =>
            {
                ShowNailFinishParticle(target.transform.position);
                posunZhijiaCount++;
                OnPosunZhijiaToolFinsh(tool);
            };
            m_posunZhijiaToolHoverFades.Add(thf);
        }
        return thf;
    }

    public void OnPosunZhijiaToolHover(CollisionTriggerTool tool)
    {
        SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer>();
        ToolHoverFade thf = GetPosunZhijiaToolHoverFade(sr, tool);
        if (thf != null)
        {
            thf.OnHover();
        }
    }

    /// <summary>
    /// Same fixed five-target sum as GetDirtyZhijiaProgress: three fades at 1 give 0.6.
    /// </summary>
    float GetPosunZhijiaProgress()
    {
        float progress = 0;
        int totalCount = 5;
        for (int i = 0; i < m_posunZhijiaToolHoverFades.Count; i++)
        {
            ToolHoverFade ff = (ToolHoverFade)m_posunZhijiaToolHoverFades[i];
            progress += ff.m_progress / totalCount;
        }
        return progress;
    }

    void UpdatePosunZhijiaProgressBar()
    {
        if (null == m_nailUI)
        {
            return;
        }
        m_nailUI.UpdateProgressBar(GetPosunZhijiaProgress());
    }

    void OnPosunZhijiaToolFinsh(CollisionTriggerTool tool)
    {
        OnPosunZhijiaToolCompleteOnce(tool.transform);
        if (null != tool.currentTip)
        {
            Transform arrow = tool.currentTip;
            if (arrow)
            {
                arrow.GetComponent<ArrowController>().finish = true;
            }
        }

        // Fires only when the fifth Posun target finishes.
        if (posunZhijiaCount == 5)
        {
            tool.drager.OnTweenOverAction -= OnPosunZhijiaToolFinish;
            tool.drager.OnTweenOverAction += OnPosunZhijiaToolFinish;
            OnPosunZhijiaToolComplete(tool.transform);
        }
    }

    void OnPosunZhijiaToolFinish(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnPosunZhijiaToolFinish;
        OnPosunZhijiaToolBackCall(drager);
    }

    protected virtual void OnPosunZhijiaToolStartDoOnce(Transform tool)
	{
	}

    protected virtual void OnPosunZhijiaToolCompleteOnce(Transform tool)
    {
    }

    protected virtual void OnPosunZhijiaToolComplete(Transform tool)
	{
	}

    protected virtual void OnPosunZhijiaToolBackCall(UGUIDrag drager)
	{
	}
}
