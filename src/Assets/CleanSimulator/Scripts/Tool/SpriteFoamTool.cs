/*
 * Spreads foam sprites over a set of check points as the player drags the tool, and lets a
 * cleaning tool wipe them away through RemoveFoam and IsCleanOver. Init takes a ScribbleCheckData
 * whose checkPoints become the foam zone, and starts a fresh foam dictionary. Start calls Init
 * when checkData is assigned; otherwise Init must be called before any drag or RemoveFoam. Each
 * point receives at most one foam instance. Once the filled fraction reaches addFoamCompleteRate,
 * the tool stops dragging and returns, and onComplete fires after that return tween. onProgress
 * reports progress both while adding and while removing.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteFoamTool : MonoBehaviour
{
    public Sprite used;
    public Transform foamPrefab;
    public Transform foamAddContainer;
    public float randomOffset = 0.25f;
    public float randomScale = 0.5f;
    [Range(0f, 1f)]
    public float addFoamCompleteRate = 0.9f;
    public ScribbleCheckData checkData;
    public Action onComplete;
    public Action<float> onProgress;
    public GameObject tip;
    public GameObject draggingTip;
    [Header("Sound Effect")]
    public string addFoamSoundPath;
    public string removeFoamSoundPath;
    public string startDragSoundPath;
    public string dragingToolSoundPath;
    public string startDragSoundTipPath;
    /// <summary>
    /// Holds the same list object as the check data's checkPoints, not a copy.
    /// </summary>
    private List<Vector2> foamZonePoints;
    /// <summary>
    /// Keys are made by joining a point's x and y with '-', so two points with identical
    /// coordinates share one entry and get one foam.
    /// </summary>
    private Dictionary<string, Transform> foamsDictionary;
    private bool m_isOver;
    private ScribbleCheckData m_checkData;
    private SpriteDrag m_Drager;
    private Sprite m_default;
    private SpriteRenderer m_render;

    /// <summary>
    /// Works in foamAddContainer's local space and does nothing when no container is assigned.
    /// </summary>
    private void AddFoam(Vector3 worldPos)
    {
        if (this.foamAddContainer == null)
        {
            return;
        }
        Vector2 localPos = this.foamAddContainer.InverseTransformPoint(worldPos);
        if (!this.m_isOver)
        {
            for (int i = 0; i < this.foamZonePoints.Count; i++)
            {
                Vector2 point = this.foamZonePoints[i];
                string posKey = point.x + "-" + point.y;
                // The catch radius is gridSize.x scaled by 0.01. A gridSize.x of 50 gives 0.5
                // local units, so one drag position can fill several neighbouring points at once.
                if ((!this.foamsDictionary.ContainsKey(posKey) && (Vector2.Distance(localPos, point) < (this.m_checkData.gridSize.x * 0.01f))))
                {
                    Transform foam = UnityEngine.Object.Instantiate<Transform>(this.foamPrefab);
                    foam.parent = this.foamAddContainer;
                    // Foam starts at zero scale and tweens over 0.3 s to the prefab's x scale plus
                    // or minus randomScale. A prefab scale of 1 with randomScale 0.5 gives a final
                    // scale from 0.5 to 1.5.
                    foam.localScale = Vector3.zero;
                    // The parent is set first, so childCount already includes this foam. That
                    // gives each new foam a local z 0.01 lower than the last.
                    foam.localPosition = new Vector3(point.x + UnityEngine.Random.Range(-this.randomOffset, this.randomOffset), point.y + UnityEngine.Random.Range(-this.randomOffset, this.randomOffset), ((float)-this.foamAddContainer.childCount) * 0.01f);
                    foam.DOScale((this.foamPrefab.localScale.x + UnityEngine.Random.Range(-this.randomScale, this.randomScale)), 0.3f);
                    this.foamsDictionary[posKey] = foam;
                    if (!string.IsNullOrEmpty(this.addFoamSoundPath))
                    {
                        AudioManager.Instance.PlaySoundEffect(this.addFoamSoundPath, 1f, 0f);
                    }
                    // Fill fraction. With 10 check points, the 9th foam gives 0.9, which meets the
                    // default rate and ends the adding phase.
                    float progress = ((float)this.foamsDictionary.Count) / ((float)this.m_checkData.checkPoints.Count);
                    if (progress >= this.addFoamCompleteRate)
                    {
                        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
                        {
                            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
                        }
                        // Finishing disables dragging and restores the default sprite before
                        // sending the tool back. The early return skips the onProgress call for
                        // this move.
                        this.m_Drager.canDrag = false;
                        base.transform.localScale = Vector3.one;
                        this.m_isOver = true;
                        this.m_render.sprite = this.m_default;
                        if (this.draggingTip != null)
                        {
                            this.draggingTip.SetActive(false);
                        }
                        this.m_Drager.BackPosition();
                        return;
                    }
                }
            }
        }
        // Progress is shifted by (1 − rate) so it reads 1 at the completion threshold. With a rate
        // of 0.9, 45 of 50 points gives 0.9 + 0.1 = 1.0, and an empty zone reports 0.1.
        if (this.onProgress != null)
        {
            this.onProgress(((float)this.foamsDictionary.Count) / ((float)this.m_checkData.checkPoints.Count) + (1f - this.addFoamCompleteRate));
        }
    }

    /// <summary>
    /// Starts an empty dictionary and re-enables dragging. It dereferences m_Drager, so it needs
    /// Start to have fetched the SpriteDrag first.
    /// </summary>
    public void Init(ScribbleCheckData data)
    {
        this.m_checkData = data;
        this.foamZonePoints = this.m_checkData.checkPoints;
        this.foamsDictionary = new Dictionary<string, Transform>();
        this.m_isOver = false;
        this.m_Drager.canDrag = true;
    }

    /// <summary>
    /// True whenever the dictionary is empty, including before any foam was added.
    /// </summary>
    public bool IsCleanOver()
    {
        return (this.foamsDictionary.Count == 0);
    }

    private void OnBeginDragAction(SpriteDrag obj)
    {
        if (!string.IsNullOrEmpty(this.startDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(this.startDragSoundPath, 1f, 0f);
        }
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.PlayMusic(this.dragingToolSoundPath, 1f, true, true);
        }
        if (!string.IsNullOrEmpty(this.startDragSoundTipPath))
        {
            AudioManager.Instance.PlayMusic(this.startDragSoundTipPath, 1f, false, false);
        }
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
    }

    /// <summary>
    /// Once the adding phase has finished, drags no longer reach AddFoam.
    /// </summary>
    private void OnDragAction(SpriteDrag obj)
    {
        if (!this.m_isOver)
        {
            Transform triggerPos = obj.triggerPos ? obj.triggerPos : obj.dragTarget;
            this.AddFoam(triggerPos.position);
        }
    }

    /// <summary>
    /// Unlike the cleaning tool, this restores the default sprite as soon as the drag ends.
    /// </summary>
    private void OnEndDragAction(SpriteDrag obj)
    {
        if (!string.IsNullOrEmpty(this.dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(this.dragingToolSoundPath);
        }
        this.m_render.sprite = this.m_default;
        if (this.draggingTip != null)
        {
            this.draggingTip.SetActive(false);
        }
    }

    /// <summary>
    /// radius is compared in the container's local space, and each matching foam is shrunk and
    /// destroyed. Progress is the removed fraction: 20 of 50 points left gives 1 − 0.4 = 0.6.
    /// </summary>
    public void RemoveFoam(Vector3 worldPos, float radius)
    {
        Vector2 localPos = this.foamAddContainer.InverseTransformPoint(worldPos);
        for (int i = 0; i < this.foamZonePoints.Count; i++)
        {
            Vector2 point = this.foamZonePoints[i];
            string posKey = point.x + "-" + point.y;
            if (this.foamsDictionary.ContainsKey(posKey) && (Vector2.Distance(localPos, point) < radius))
            {
                this.RemoveFoarmAnim(this.foamsDictionary[posKey]);
                // The key is dropped at once, so IsCleanOver can turn true while the last foam is
                // still shrinking.
                this.foamsDictionary.Remove(posKey);
            }
        }
        if (this.onProgress != null)
        {
            this.onProgress(1f - (((float)this.foamsDictionary.Count) / ((float)this.foamZonePoints.Count)));
        }
    }

    /// <summary>
    /// Plays the remove sound once per foam, so clearing several points in one call plays it
    /// several times. The object is destroyed when its 0.25 s shrink completes.
    /// </summary>
    private void RemoveFoarmAnim(Transform foam)
    {
        if (!string.IsNullOrEmpty(this.removeFoamSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(this.removeFoamSoundPath, 1f, 0f);
        }
        foam.DOScale(0f, 0.25f).OnComplete(() => {
            UnityEngine.Object.Destroy(foam.gameObject);
        });
    }

    private void Start()
    {
        this.m_Drager = base.GetComponent<SpriteDrag>();
        this.m_Drager.OnBeginDragAction += new Action<SpriteDrag>(this.OnBeginDragAction);
        this.m_Drager.OnDragAction += new Action<SpriteDrag>(this.OnDragAction);
        this.m_Drager.OnEndDragAction += new Action<SpriteDrag>(this.OnEndDragAction);
        this.m_Drager.OnTweenBackAction += new Action<SpriteDrag>(this.OnTweenBackAction);
        if (this.m_Drager.dragTarget)
        {
            this.m_render = this.m_Drager.dragTarget.GetComponent<SpriteRenderer>();
        }
        else
        {
            this.m_render = base.transform.GetComponent<SpriteRenderer>();
        }
        this.m_default = this.m_render.sprite;
        // Without Inspector check data the tool stays idle until Init is called from elsewhere.
        if (this.checkData)
        {
            this.Init(this.checkData);
        }
    }

    /// <summary>
    /// onComplete fires only if the adding phase finished; in every case the default sprite is
    /// restored.
    /// </summary>
    private void OnTweenBackAction(SpriteDrag obj)
    {
        if ((this.m_isOver && (this.onComplete != null)))
        {
            this.onComplete();
        }
        this.m_render.sprite = this.m_default;
    }
}
