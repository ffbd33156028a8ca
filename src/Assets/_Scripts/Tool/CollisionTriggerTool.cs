/*
 * Turns a draggable tool into a hover detector over a set of 2D colliders. The colliders stay
 * disabled until a drag begins and are disabled again when it ends, so only a drag can touch them.
 * While dragging, the drag component reports what the tool is over through OnToolHover and
 * OnToolHoverOut. A hit on one of the listed colliders plays the hover particle, raises
 * onHoverCollisionsEvt, starts the collision sound once and finishes any tips under that collider.
 * Ending the drag or disabling the object stops the particles and the sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

public class CollisionTriggerTool : BaseTool {

    /// <summary>
    /// Id returned by the audio manager for the collision sound; null means none is playing, and
    /// that check keeps a second copy from starting.
    /// </summary>
    protected string m_collisionSoundId = null;
    public string collisionSoundPath;

    [Header("Collision Trigger Tool")]
    public bool sendHoverEvtOnce = false;
    public Collider2D[] colliders;
    public Transform collidersContainer;
    public Transform[] collidersContainers;
    public ParticleSystem dragingParticle;
    public ParticleSystem hoverParticle;

    [SerializeField]
    protected UnityEvent m_onHoverCollisions = new UnityEvent();
    /// <summary>
    /// Hover events raised since the current drag began; it is reset at drag begin and in
    /// ResetStatus, and sendHoverEvtOnce checks it.
    /// </summary>
    protected int m_sendCount = 0;
    private Collider2D m_currentCollider;

    public Collider2D currentCollider
    {
        get { return m_currentCollider; }
    }

    public UnityEvent onHoverCollisionsEvt
    {
        get { return m_onHoverCollisions; }
    }

    [Header("Tip Custom")]
    public bool tipUnderCollider = true;

    protected override void Start() {
        base.Start();
        if (m_drag) {
            // The drag component reports hovers by calling these methods by name, so renaming
            // OnToolHover or OnToolHoverOut stops detection.
            m_drag.sendHoverEvent = true;
            m_drag.onHoverMethodName = "OnToolHover";
            m_drag.onHoverOutMethodName = "OnToolHoverOut";
        }
        if(collidersContainers != null && collidersContainers.Length > 0) {
            List<Collider2D> listCols = new List<Collider2D>();
            foreach(Transform container in collidersContainers) {
                var cols = container.GetComponentsInChildren<Collider2D>();
                foreach(Collider2D col in cols) {
                    listCols.Add(col);
                }
            }
            colliders = listCols.ToArray();
        }
        // A single container is applied after the list of containers, so when both are set its
        // children replace the colliders gathered above.
        if(collidersContainer!=null) {
            colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
        }
        if (colliders != null) {
            // Colliders start disabled; OnDragToolBegin enables them.
            foreach (Collider2D hoverCol in colliders) {
                if (hoverCol)
                    hoverCol.enabled = false;
            }
        }
    }

    protected virtual void OnToolHover(Collider2D[] hoverObjs) {
        // With sendHoverEvtOnce set, only the first hover of a drag is reported, since m_sendCount
        // is cleared only when a drag begins or the status resets.
        if(sendHoverEvtOnce && m_sendCount > 0) {
            return;
        }
        if (colliders!= null && colliders.Length>0) {
            bool isHover = false;
            foreach (Collider2D col in hoverObjs) {
                foreach(Collider2D hoverCol in colliders) {
                    if (col == hoverCol) {
                        // The first listed collider found in hoverObjs becomes currentCollider;
                        // later matches in the same call only confirm the hover.
                        if (!isHover) {
                            m_currentCollider = col;
                        }
                        isHover = true;
                    }
                }
            }
            if (isHover) {
                if (hoverParticle && !hoverParticle.isPlaying) {
                    hoverParticle.Play();
                }
                m_sendCount++;
                m_onHoverCollisions.Invoke();
                if (!string.IsNullOrEmpty(collisionSoundPath) && m_collisionSoundId == null) {
                    m_collisionSoundId = AudioManager.Instance.PlayMusic(collisionSoundPath, 1, true, false);
                }
                // Tips found anywhere under the hovered collider's transform are marked finished
                // and hidden.
                if(tipUnderCollider) {
                    var currentTips = m_currentCollider.transform.GetComponentsInChildren<BaseTip>();
                    foreach (BaseTip t in currentTips) {
                        if (t) {
                            t.SetFinish();
                            t.StopAnimAndHide();
                        }
                    }
                }
            }
        }
    }

    protected virtual void OnToolHoverOut() {
        if (hoverParticle) {
            hoverParticle.Stop();
        }
        if (!string.IsNullOrEmpty(m_collisionSoundId)) {
            AudioManager.Instance.StopMusicByGUID(m_collisionSoundId);
            m_collisionSoundId = null;
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolBegin(drag, eventData);
        if(colliders!=null && colliders.Length > 0) {
            foreach (Collider2D col in colliders) {
                if (col)
                    col.enabled = true;
            }
        }
        if (dragingParticle) {
            dragingParticle.Play();
        }
        m_sendCount = 0;
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData) {
        base.OnDragToolEnd(drag, eventData);
        if (colliders != null && colliders.Length > 0) {
            foreach (Collider2D col in colliders) {
                if (col)
                    col.enabled = false;
            }
        }

        if (dragingParticle) {
            dragingParticle.Stop();
        }
        if (hoverParticle && hoverParticle.isPlaying) {
            hoverParticle.Stop();
        }
        if (!string.IsNullOrEmpty(m_collisionSoundId)) {
            AudioManager.Instance.StopMusicByGUID(m_collisionSoundId);
            m_collisionSoundId = null;
        }
    }

    public override void ResetStatus() {
        if (!keepStatus) {
            foreach (Collider2D col in colliders) {
                if (col)
                    col.enabled = false;
            }
        }
        m_sendCount = 0;
    }

    /// <summary>
    /// Disabling mid-drag runs the drag-end cleanup, so colliders, particles and the collision
    /// sound do not stay active.
    /// </summary>
    void OnDisable() {
        OnDragToolEnd(null, null);
    }

    public override void InitStatus() {
    }
}
