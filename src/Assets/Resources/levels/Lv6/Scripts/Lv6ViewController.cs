/*
 * Drives the level 6 dress-up view. On init it restores hair, headwear and braid sprites from
 * indices stored in DatabaseKit, and the Change methods swap face makeup sprites by building a
 * path from a UI index and loading it into one SpriteRenderer. A hover tool sends progress through
 * a lazily built ToolHoverFade to the dressup UI's progress bar; once it finishes, it waits for
 * the drag tween to end before ticking the tool and checking level completion. The necklace tool
 * opens a popup, and when the popup closes it moves the chosen necklace onto the model and runs
 * the same completion steps.
 */
using UnityEngine;

public class Lv6ViewController : BaseDressupView
{
    public SpriteRenderer m_eye;
    public SpriteRenderer m_eyebrow;
    public SpriteRenderer m_eyeshadow;
    public SpriteRenderer m_eyeline;
    public SpriteRenderer m_lip;
    public SpriteRenderer m_blush;
    public Transform m_necklaceContainer;
    public SpriteRenderer m_hair_front;
    public SpriteRenderer m_hair_back;
    public SpriteRenderer m_headwear;
    public SpriteRenderer m_brand;

    public override void OnInit()
    {
        // Indices are read from DatabaseKit and used to build paths into Lv2 asset folders.
        int hairIndex = DatabaseKit.GetIndex("HAIR_INDEX");
        int headwearIndex = DatabaseKit.GetIndex("HEADWEAR_INDEX");
        int braidIndex = DatabaseKit.GetIndex("BRAID_INDEX");
        Debug.Log("####  hairIndex  ####" + hairIndex);
        Debug.Log("####  headwearIndex  ####" + headwearIndex);
        string hairSpritePath = "Lv2/hair/faxing_" + hairIndex + ".png";
        // Hair 2 and 7 switch to a "_1" file when headwearIndex is not 0: hairIndex 7 with
        // headwearIndex 3 loads "Lv2/hair/faxing_7_1.png", while headwearIndex 0 keeps
        // "faxing_7.png".
        if (hairIndex == 2 || hairIndex == 7)
        {
            if (headwearIndex != 0)
            {
                hairSpritePath = "Lv2/hair/faxing_" + hairIndex + "_1.png";
            }
        }
        // Each renderer is enabled from its load callback. The three loads are started without
        // waiting on each other.
        StartCoroutine(this.LoadSpriteAndReplace(hairSpritePath, this.m_hair_front, (Texture2D obj) =>
        {
            this.m_hair_front.enabled = true;
        }));
        string headwearSpritePath = "Lv2/headwear/tool_headdress_" + headwearIndex + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(headwearSpritePath, this.m_headwear, (Texture2D obj) =>
        {
            this.m_headwear.enabled = true;
        }));
        // braidIndex fills both the folder and the file name: braidIndex 4 gives
        // "Lv2/braid_popup/slide/4/state3_4.png".
        string brandSpritePath = "Lv2/braid_popup/slide/" + braidIndex + "/state3_" + braidIndex + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(brandSpritePath, this.m_brand, (Texture2D obj) =>
        {
            this.m_brand.enabled = true;
        }));
    }

    #region xiangshuiping

    /// <summary>
    /// Set after the first start, so the voice line in OnFendiToolStartDoOnce plays once per view
    /// instance.
    /// </summary>
    private bool m_fendiToolStartDoneOnce;
    /// <summary>
    /// Last progress reported by the hover fade. OnFendiToolStart shows the bar at this value, so a
    /// resumed drag continues from where it stopped.
    /// </summary>
    private float m_fendiToolProgress;
    public void OnFendiToolStart(CollisionTriggerTool tool)
    {
        if (!m_fendiToolStartDoneOnce)
        {
            OnFendiToolStartDoOnce(tool);
            m_fendiToolStartDoneOnce = true;
        }
        // Without the dressup UI the start still counts for the one-time voice line, but no bar is
        // shown.
        if (null == m_dressupUI) {
            return;
        }
        m_dressupUI.UpdateProgressBar(m_fendiToolProgress);
        m_dressupUI.ShowProgressBar();
    }
    
    public void OnFendiToolEnd()
    {
        if (null == m_dressupUI) {
            return;
        }
        m_dressupUI.HideProgressBar(0.5f);
    }
    
    private ToolHoverFade m_fendiToolHoverFace;
    /// <summary>
    /// Builds the ToolHoverFade on the first call and reuses it afterwards. Target and tool
    /// therefore stay those of the first hover, even if later hovers hit another collider. Its
    /// update callback stores the progress and pushes it to the bar; its finish callback runs
    /// OnFendiToolFinsh.
    /// </summary>
    private ToolHoverFade GetFendiToolHoverFade(SpriteRenderer target, CollisionTriggerTool tool)
    {
        if (null == m_fendiToolHoverFace)
        {   
            m_fendiToolHoverFace = new ToolHoverFade
            {
                m_target = target,
                m_keepTime = 3.0f,
                m_isFade = true,
                m_finishProgress = 0.1f,
                m_progressUpdateAction = (progress) => {
                    m_fendiToolProgress = progress;
                    m_dressupUI.UpdateProgressBar(progress);
                },
                m_progressFinishAction = () => {
                    OnFendiToolFinsh(tool);
                }
            };
        }

        return m_fendiToolHoverFace;
    }

    public void OnFendiToolHover(CollisionTriggerTool tool)
    {
        SpriteRenderer target = tool.currentCollider.GetComponent<SpriteRenderer>();
        ToolHoverFade toolHoverFace = GetFendiToolHoverFade(target, tool);
        if (null != toolHoverFace) {
            toolHoverFace.OnHover();
        }
    }

    /// <summary>
    /// Removing before adding keeps exactly one OnFendiToolFinish subscription if finish fires more
    /// than once. The level check is deferred until the drag tween ends.
    /// </summary>
    private void OnFendiToolFinsh(CollisionTriggerTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle(true);
        tool.drager.OnTweenOverAction -= OnFendiToolFinish;
        tool.drager.OnTweenOverAction += OnFendiToolFinish;
    }

    /// <summary>
    /// Unsubscribes itself so a later tween does not repeat it. It then disables dragging, marks
    /// the tool with a tick and asks the manager whether the level is now complete.
    /// </summary>
    private void OnFendiToolFinish(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnFendiToolFinish;
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    private void OnFendiToolStartDoOnce(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(41);
    }

    #endregion

    #region eye

    /// <summary>
    /// The index is zero-based: index 0 loads "Lv6/eye/1.png". Eyebrow, eyeshadow, eyeliner and lip
    /// add one in the same way.
    /// </summary>
    public void ChangeEye(int index)
    {
        string spritePath = "Lv6/eye/" + (index + 1) + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_eye, (Texture2D obj) =>
        {
            this.m_eye.enabled = true;
        }));
    }

    public void ChangeEyebrow(int index)
    {
        string spritePath = "Lv6/eyebrow/" + (index + 1) + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_eyebrow, (Texture2D obj) =>
        {
            this.m_eyebrow.enabled = true;
        }));
    }

    public void ChangeEyeshadow(int index)
    {
        index++;
        string spritePath = "Lv6/eyeshadow/" + index + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_eyeshadow, (Texture2D obj) =>
        {
            this.m_eyeshadow.enabled = true;
        }));
    }

    public void ChangeEyeline(int index)
    {
        index++;
        string spritePath = "Lv6/eyeliner/" + index + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_eyeline, (Texture2D obj) =>
        {
            this.m_eyeline.enabled = true;
        }));
    }

    #endregion

    #region  lip

    public void ChangeLip(int index)
    {
        index++;
        string spritePath = "Lv6/lip/" + index + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_lip, (Texture2D obj) =>
        {
            this.m_lip.enabled = true;
        }));
    }

    #endregion

    #region  blush

    /// <summary>
    /// Unlike the other Change methods, the index is not incremented: index 0 loads
    /// "Lv6/blusher/0.png".
    /// </summary>
    public void ChangeBlush(int index)
    {
        string spritePath = "Lv6/blusher/" + index + ".png";
        StartCoroutine(this.LoadSpriteAndReplace(spritePath, this.m_blush, (Texture2D obj) =>
        {
            this.m_blush.enabled = true;
        }));
    }

    #endregion

    #region 项链

    public void OnNecklaceToolClick(Transform tool)
    {
        Lv6PopupGameController aCtrl = BasePopUp.ShowPopupCanvas<Lv6PopupGameController>("Lv6PopupGame", tool);
        // The finish flag is ignored, so the necklace is applied whenever the popup closes.
        // m_seletedNecklace must be set by then.
        aCtrl.SetCloseDelegate( (bool finish) => 
        {
            OnNecklaceToolRefresh(aCtrl, tool);
        });
    }

    private void OnNecklaceToolRefresh(Lv6PopupGameController ctrl, Transform tool)
    {
        // Moves the selected necklace out of the popup into the model's container at a fixed scale
        // and local position.
        Transform necklace = ctrl.m_seletedNecklace;
        necklace.SetParent(m_necklaceContainer);
        necklace.localScale = Vector3.one * 0.6395948f;
        necklace.localPosition = new Vector3(-0.15f, -4.14f, 0);

        // The rope, zhubaoshi and fubaoshi children must exist, because their lookups are
        // dereferenced directly. dirty and fracture are optional and are destroyed when present.
        SpriteRenderer zhuangshiquanRenderer = necklace.Find("rope").GetComponent<SpriteRenderer>();
        SpriteRenderer zhubaoshiRenderer = necklace.Find("zhubaoshi").GetComponent<SpriteRenderer>();
        Transform fubaoshiContainer = necklace.Find("fubaoshi");
        Transform dirty = necklace.Find("dirty");
        Transform fracture = necklace.Find("fracture");
        if (dirty) {
            GameObject.Destroy(dirty.gameObject);
        }
        if (fracture) {
            GameObject.Destroy(fracture.gameObject);
        }

        // Re-sorting into the Default layer, with the rope at 26 and every gem at 27, draws the
        // gems over the rope.
        zhuangshiquanRenderer.sortingLayerName = "Default";
        zhuangshiquanRenderer.sortingOrder = 26;
        zhubaoshiRenderer.sortingLayerName = "Default";
        zhubaoshiRenderer.sortingOrder = 27;
        for (var i = 0; i < fubaoshiContainer.childCount; i++)
        {
            SpriteRenderer fubaoshiRenderer = fubaoshiContainer.GetChild(i).GetComponent<SpriteRenderer>();
            fubaoshiRenderer.sortingLayerName = "Default";
            fubaoshiRenderer.sortingOrder = 27;
        }

        // This is the same completion as the hover tool, except that the tick goes on the clicked
        // tool transform immediately.
        BaseSalonManager.Instance.ShowFullParticle(true);
        TickController.Instance.AddTo(tool);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    #endregion
}
