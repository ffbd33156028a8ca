/*
 * Clears foam left by FoamTool instances. On each drag step every listed FoamTool removes foam
 * within the drag's trigger radius. Progress is measured against the largest foam total seen, a
 * sound plays when anything was removed, and onCleanComplete fires on the step that removes the
 * last foam.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class FoamCleanTool : BaseTool {

    public string collisionSoundPath;
    [Space]
    [Header("Foam Clean Tool")]
    public ParticleSystem showerParticle;
    public FoamTool[] foamTools;
    public UnityEvent onCleanComplete;
    public UnityEvent onCleanProgress;
    bool m_isComplete = false;
    public float toolProgress;
    int m_allFoamCount = 0;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolBegin(drag, eventData);
        if (showerParticle) {
            showerParticle.Play();
        }
        // Beginning a clean drag cancels any FoamTool that is still the current tool.
        FoamTool.DisableCurrentFoamTool();
        m_OnToolStart.Invoke();
        int fc = 0;
        for(int i = 0; i < foamTools.Length; i++) {
            fc += foamTools[i].foamCount;
        }
        // The total only grows, so progress stays measured against the most foam seen; it drops to
        // zero on completion and is set again at the next drag begin.
        if (fc > m_allFoamCount) {
            m_allFoamCount = fc;
        }
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragTool(drag, eventData);
        int remainCount = 0;
        for (int i = 0; i < foamTools.Length; i++) {
            remainCount += foamTools[i].foamCount;
        }
        for (int i = 0; i < foamTools.Length; i++) {
            foamTools[i].RemoveFoam(m_drag.triggerPos.position, drag.triggerRadius);
        }
        int usedFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++) {
            usedFoamCount += foamTools[i].foamCount;
        }
        if (m_allFoamCount > 0) {
            // Example: 40 foams in total with 10 left gives 1 - 10/40 = 0.75.
            float p = 1 - (float)usedFoamCount / (float)m_allFoamCount;
            toolProgress = p;
            onCleanProgress.Invoke();
        }
        if (remainCount != usedFoamCount) {
            GameAudio.Instance.PlaySound(collisionSoundPath, 1, 0 );
        }
        // Fires only when this step went from some foam to none, so a drag over an already clean
        // area does not fire again.
        if (remainCount > 0 && usedFoamCount == 0) {
            m_allFoamCount = 0;
            onCleanComplete.Invoke();
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolEnd(drag, eventData);
        m_OnToolEnd.Invoke();
    }

    protected override void OnDragToolTweenOver(UGUIDrag drag) {
        base.OnDragToolTweenOver(drag);
        if (showerParticle) {
            showerParticle.Stop();
        }
    }

    public override void ResetStatus() {
    }

    public override void InitStatus() {
    }

    private void OnDisable() {
        OnDragToolEnd(m_drag, null);
    }
}
