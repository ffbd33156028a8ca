/*
 * Runs a necklace design mini-game inside a popup. InitGame hides every panel and greys out tools
 * 3–5; StartGame opens the type picker; SelectType then binds the chosen necklace's sprite
 * renderers and slides in the sidebar. The two cleaning tools (mabu and jiguangqiang) report hover
 * progress through lazily built ToolHoverFade objects. Each tool's finish is counted by
 * CheckCanFinish, which unlocks the close button and the decoration tools once both are done.
 * Those decoration tools open icon bars in the second sidebar, and clicking an icon loads a sprite
 * into the matching renderer.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class Lv6PopupGameController : BasePopupGame
{
    public Transform m_selectPop;
    public Transform m_designView;

    public Transform m_necklace1;
    public Transform m_necklace2;
    public Transform m_necklace3;
    public Transform m_necklace4;
    /// <summary>
    /// Holds whichever of m_necklace1–4 SelectType activated.
    /// </summary>
    public Transform m_seletedNecklace;

    public Transform m_sideBar;
    public Transform m_sideBar2nd;
    public RectTransform m_sideBar2ndContent;
    public RectTransform m_zhubaoshiIcons;
    public RectTransform m_fubaoshiIcons;
    public RectTransform m_shengziIcons1;
    public RectTransform m_shengziIcons2;
    public RectTransform m_shengziIcons3;
    public RectTransform m_shengziIcons4;

    /// <summary>
    /// Root under which SelectType looks up the "N-&gt;part" child paths, so it must contain the
    /// children for all four types.
    /// </summary>
    public Transform m_necklace;
    SpriteRenderer m_zhubaoshi;
    /// <summary>
    /// Filled by SelectType and never cleared here; OnFubaoshiIconsClick treats index 0 as the
    /// source sprite for all the others.
    /// </summary>
    List<SpriteRenderer> m_fubaoshis = new List<SpriteRenderer>();
    SpriteRenderer m_shengzi;
    /// <summary>
    /// One-based necklace type; OnBenchItemClick and OnShengziIconsClick index and build paths from
    /// it, so it should stay in 1..4.
    /// </summary>
    int m_typeIndex = 1;
    SpriteRenderer m_dirty;
    SpriteRenderer m_fracture;

    public Transform m_closeBtn;
    public Transform m_tool3;
    public Transform m_tool4;
    public Transform m_tool5;
    public UnityEngine.UI.Image m_bg;

    bool m_zhubaoshiHadPlayedVoice;
    bool m_fubaoshiHadPlayedVoice;
    bool m_shengziHadPlayedVoice;

    /// <summary>
    /// Counts finished cleaning tools; CheckCanFinish acts only when it reaches exactly 2.
    /// </summary>
    int m_canFinishToolCount;
    #region life circle
    protected override void InitGame()
    {
        m_designView.gameObject.SetActive(false);
        m_necklace1.gameObject.SetActive(false);
        m_necklace2.gameObject.SetActive(false);
        m_necklace3.gameObject.SetActive(false);
        m_necklace4.gameObject.SetActive(false);
        m_closeBtn.gameObject.SetActive(false);
        m_progressBar.gameObject.SetActive(false);
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);

        m_zhubaoshiIcons.gameObject.SetActive(false);
        m_fubaoshiIcons.gameObject.SetActive(false);
        m_shengziIcons1.gameObject.SetActive(false);
        m_shengziIcons2.gameObject.SetActive(false);
        m_shengziIcons3.gameObject.SetActive(false);
        m_shengziIcons4.gameObject.SetActive(false);

        // Tools 3–5 start inert and tinted grey (120/255, about 0.47 per channel) until
        // CheckCanFinish restores white and re-enables touch scaling.
        m_tool3.GetComponent<UITouchScale>().enabled = false;
        m_tool3.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f / 255, 120f / 255, 120f / 255);
        m_tool4.GetComponent<UITouchScale>().enabled = false;
        m_tool4.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f / 255, 120f / 255, 120f / 255);
        m_tool5.GetComponent<UITouchScale>().enabled = false;
        m_tool5.Find("Target").GetComponent<UnityEngine.UI.Image>().color = new Color(120f / 255, 120f / 255, 120f / 255);

        m_bg.sprite = loadedSprite["Lv6/popup/bg.png"];
    }
    protected override void StartGame()
    {
        ShowSelectPop();
        GameAudio.Instance.PlayVO(48);
    }

    void ShowSelectPop()
    {
        m_selectPop.gameObject.SetActive(true);
    }

    /// <summary>
    /// Expects 1..4 from the picker; any other value leaves the part renderers unbound but still
    /// switches to the design view. Each branch resolves the same five parts under its own "N-&gt;"
    /// prefix, so a type whose hierarchy lacks one of them will fail at GetComponent.
    /// </summary>
    public void SelectType(int index)
    {
        if (index == 1)
        {
            m_typeIndex = 1;
            m_necklace1.gameObject.SetActive(true);

            m_zhubaoshi = TransformKit.findChild(m_necklace, "1->zhubaoshi").GetComponent<SpriteRenderer>();
            m_shengzi = TransformKit.findChild(m_necklace, "1->rope").GetComponent<SpriteRenderer>();
            // GetComponentsInChildren includes the fubaoshi root itself if it has a
            // SpriteRenderer, and includes the children in hierarchy order.
            SpriteRenderer[] renderList = TransformKit.findChild(m_necklace, "1->fubaoshi").GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderList.Length; i++)
            {
                m_fubaoshis.Add(renderList[i]);
            }
            m_dirty = TransformKit.findChild(m_necklace, "1->dirty").GetComponent<SpriteRenderer>();
            m_fracture = TransformKit.findChild(m_necklace, "1->fracture").GetComponent<SpriteRenderer>();

            m_seletedNecklace = m_necklace1;
        }
        if (index == 2)
        {
            m_typeIndex = 2;
            m_necklace2.gameObject.SetActive(true);

            m_zhubaoshi = TransformKit.findChild(m_necklace, "2->zhubaoshi").GetComponent<SpriteRenderer>();
            m_shengzi = TransformKit.findChild(m_necklace, "2->rope").GetComponent<SpriteRenderer>();
            SpriteRenderer[] renderList = TransformKit.findChild(m_necklace, "2->fubaoshi").GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderList.Length; i++)
            {
                m_fubaoshis.Add(renderList[i]);
            }
            m_dirty = TransformKit.findChild(m_necklace, "2->dirty").GetComponent<SpriteRenderer>();
            m_fracture = TransformKit.findChild(m_necklace, "2->fracture").GetComponent<SpriteRenderer>();

            m_seletedNecklace = m_necklace2;
        }
        if (index == 3)
        {
            m_typeIndex = 3;
            m_necklace3.gameObject.SetActive(true);

            m_zhubaoshi = TransformKit.findChild(m_necklace, "3->zhubaoshi").GetComponent<SpriteRenderer>();
            m_shengzi = TransformKit.findChild(m_necklace, "3->rope").GetComponent<SpriteRenderer>();
            SpriteRenderer[] renderList = TransformKit.findChild(m_necklace, "3->fubaoshi").GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderList.Length; i++)
            {
                m_fubaoshis.Add(renderList[i]);
            }
            m_dirty = TransformKit.findChild(m_necklace, "3->dirty").GetComponent<SpriteRenderer>();
            m_fracture = TransformKit.findChild(m_necklace, "3->fracture").GetComponent<SpriteRenderer>();

            m_seletedNecklace = m_necklace3;
        }
        if (index == 4)
        {
            m_typeIndex = 4;
            m_necklace4.gameObject.SetActive(true);

            m_zhubaoshi = TransformKit.findChild(m_necklace, "4->zhubaoshi").GetComponent<SpriteRenderer>();
            m_shengzi = TransformKit.findChild(m_necklace, "4->rope").GetComponent<SpriteRenderer>();
            SpriteRenderer[] renderList = TransformKit.findChild(m_necklace, "4->fubaoshi").GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderList.Length; i++)
            {
                m_fubaoshis.Add(renderList[i]);
            }
            m_dirty = TransformKit.findChild(m_necklace, "4->dirty").GetComponent<SpriteRenderer>();
            m_fracture = TransformKit.findChild(m_necklace, "4->fracture").GetComponent<SpriteRenderer>();

            m_seletedNecklace = m_necklace4;
        }

        m_selectPop.gameObject.SetActive(false);
        m_designView.gameObject.SetActive(true);

        //show sidebar
        m_sideBar.transform.SetLocalPosY(-500);
        m_sideBar.gameObject.SetActive(true);
        m_sideBar.GetComponent<RectTransform>().DOAnchorPosY(-286, 0.4f);
        GameAudio.Instance.PlaySidebar();
    }

    /// <summary>
    /// Bench indices 3–5 map to the zhubaoshi, fubaoshi and shengzi icon bars; each plays its voice
    /// line only on the first click. Other indices do nothing.
    /// </summary>
    public void OnBenchItemClick(int index)
    {
        switch (index)
        {
            case 3:
                ShowSideBar2nd(m_zhubaoshiIcons);
                if (!m_zhubaoshiHadPlayedVoice)
                {
                    m_zhubaoshiHadPlayedVoice = true;
                    GameAudio.Instance.PlayVO(51);
                }
                break;
            case 4:
                ShowSideBar2nd(m_fubaoshiIcons);
                if (!m_fubaoshiHadPlayedVoice)
                {
                    m_fubaoshiHadPlayedVoice = true;
                    GameAudio.Instance.PlayVO(52);
                }
                break;
            case 5:
                // Picks the shengzi bar for the current type, e.g. m_typeIndex 3 selects
                // m_shengziIcons3.
                ShowSideBar2nd(new RectTransform[] { m_shengziIcons1, m_shengziIcons2, m_shengziIcons3, m_shengziIcons4 }[m_typeIndex - 1]);
                if (!m_shengziHadPlayedVoice)
                {
                    m_shengziHadPlayedVoice = true;
                    GameAudio.Instance.PlayVO(53);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called once by each cleaning tool's finish handler. After the first tool finishes the count
    /// is 1 and nothing happens; after the second it is 2 and the popup unlocks. Later calls make
    /// the count 3 or more and do not repeat the unlock.
    /// </summary>
    void CheckCanFinish()
    {
        m_canFinishToolCount += 1;
        if (m_canFinishToolCount == 2)
        {
            m_closeBtn.gameObject.SetActive(true);

            m_tool3.GetComponent<UITouchScale>().enabled = true;
            m_tool3.Find("Target").GetComponent<UnityEngine.UI.Image>().color = Color.white;
            m_tool4.GetComponent<UITouchScale>().enabled = true;
            m_tool4.Find("Target").GetComponent<UnityEngine.UI.Image>().color = Color.white;
            m_tool5.GetComponent<UITouchScale>().enabled = true;
            m_tool5.Find("Target").GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }
    }
    #endregion


    #region tool
    bool m_mabuToolStartDoneOnce;
    float m_mabuToolProgress;
    /// <summary>
    /// Plays the intro voice only on the first start, then redraws the bar with the progress stored
    /// in m_mabuToolProgress, so the player resumes where they stopped.
    /// </summary>
    public void OnMabuToolStart(CollisionTriggerTool tool)
    {
        if (!m_mabuToolStartDoneOnce)
        {
            OnMabuToolStartDoOnce(tool);
            m_mabuToolStartDoneOnce = true;
        }
        UpdateProgressBar(m_mabuToolProgress);
        ShowProgressBar();
    }
    public void OnMabuToolEnd()
    {
        HideProgressBar(0.5f);
    }

    /// <summary>
    /// Built once on the first hover. The target renderer and tool captured then are used for every
    /// later hover, even if the tool touches a different collider.
    /// </summary>
    ToolHoverFade m_mabuToolHoverFace;
    ToolHoverFade GetMabuToolHoverFade(SpriteRenderer target, CollisionTriggerTool tool)
    {
        if (m_mabuToolHoverFace == null)
        {
            m_mabuToolHoverFace = new ToolHoverFade()
            {
                m_target = target,
                m_keepTime = 2,
                m_isFade = true,
                m_finishProgress = 0.1f,
                m_progressUpdateAction = (float progress) =>
                {
                    // Stores progress so a later OnMabuToolStart can restore the bar value.
                    m_mabuToolProgress = progress;
                    UpdateProgressBar(progress);
                },
                m_progressFinishAction = () =>
                {
                    OnMabuToolFinsh(tool);
                },
            };
        }
        return m_mabuToolHoverFace;
    }

    public void OnMabuToolHover(CollisionTriggerTool tool)
    {
        SpriteRenderer target = tool.currentCollider.GetComponent<SpriteRenderer>();
        ToolHoverFade hoverFade=GetMabuToolHoverFade(target, tool);
        // GetMabuToolHoverFade never returns null once it has run, so this guard only protects the
        // call.
        if (hoverFade != null)
        {
            hoverFade.OnHover();
        }
    }

    /// <summary>
    /// Shows the particle at the hovered collider. The handler is removed before it is added so
    /// repeated finish callbacks leave only one subscription, and the count happens when the drag
    /// tween ends.
    /// </summary>
    void OnMabuToolFinsh(CollisionTriggerTool tool)
    {
        BaseSalonManager.Instance.ShowPartParticle(tool.currentCollider.transform.position,true);
        tool.drager.OnTweenOverAction -= OnMabuToolFinish;
        tool.drager.OnTweenOverAction += OnMabuToolFinish;
    }
    /// <summary>
    /// Unsubscribes itself and disables the drag, so this tool adds to CheckCanFinish only once.
    /// </summary>
    void OnMabuToolFinish(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnMabuToolFinish;
        drager.enabled = false;

        CheckCanFinish();
    }

    void OnMabuToolStartDoOnce(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(49);
    }


    /// <summary>
    /// The jiguangqiang tool mirrors the mabu flow above with its own progress, hover fade and
    /// voice line; it is the second of the two tools CheckCanFinish waits for.
    /// </summary>
    bool m_jiguangqiangToolStartDoneOnce;
    float m_jiguangqiangToolProgress;
    public void OnJiguangqiangToolStart(CollisionTriggerTool tool)
    {
        if (!m_jiguangqiangToolStartDoneOnce)
        {
            OnJiguangqiangToolStartDoOnce(tool);
            m_jiguangqiangToolStartDoneOnce = true;
        }
        UpdateProgressBar(m_jiguangqiangToolProgress);
        ShowProgressBar();
    }
    public void OnJiguangqiangToolEnd()
    {
        HideProgressBar(0.5f);
    }

    /// <summary>
    /// Same lazy creation as the mabu fade; target and tool come from the first hover only.
    /// </summary>
    ToolHoverFade m_jiguangqiangToolHoverFace;
    ToolHoverFade GetJiguangqiangToolHoverFade(SpriteRenderer target, CollisionTriggerTool tool)
    {
        if (m_jiguangqiangToolHoverFace == null)
        {
            m_jiguangqiangToolHoverFace = new ToolHoverFade()
            {
                m_target = target,
                m_keepTime = 2,
                m_isFade = true,
                m_finishProgress = 0.1f,
                m_progressUpdateAction = (float progress) =>
                {
                    m_jiguangqiangToolProgress = progress;
                    UpdateProgressBar(progress);
                },
                m_progressFinishAction = () =>
                {
                    OnJiguangqiangToolFinsh(tool);
                },
            };
        }
        return m_jiguangqiangToolHoverFace;
    }

    public void OnJiguangqiangToolHover(CollisionTriggerTool tool)
    {
        SpriteRenderer target = tool.currentCollider.GetComponent<SpriteRenderer>();
        ToolHoverFade hoverFade = GetJiguangqiangToolHoverFade(target, tool);
        if (hoverFade != null)
        {
            hoverFade.OnHover();
        }
    }

    /// <summary>
    /// Removing before adding keeps a single OnJiguangqiangToolFinish subscription on the drag.
    /// </summary>
    void OnJiguangqiangToolFinsh(CollisionTriggerTool tool)
    {
        BaseSalonManager.Instance.ShowPartParticle(tool.currentCollider.transform.position, true);
        tool.drager.OnTweenOverAction -= OnJiguangqiangToolFinish;
        tool.drager.OnTweenOverAction += OnJiguangqiangToolFinish;
    }
    void OnJiguangqiangToolFinish(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnJiguangqiangToolFinish;
        drager.enabled = false;

        CheckCanFinish();
    }

    void OnJiguangqiangToolStartDoOnce(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(50);
    }
    #endregion

    /// <summary>
    /// The icon's object name must parse as an integer (int.Parse throws otherwise); it selects the
    /// sprite file, e.g. name "2" loads Lv6/popup/zhubaoshi/2.png.
    /// </summary>
    public void OnZhubaoshiIconsClick(Transform tf)
    {
        int index = int.Parse(tf.name);
        GameAudio.Instance.PlayRandomSound();
        string spritePath = "Lv6/popup/zhubaoshi/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(spritePath, m_zhubaoshi,delegate (Texture2D obj)
        {
            m_zhubaoshi.enabled = true;
        }));
    }
    /// <summary>
    /// Loads the sprite into the first fubaoshi renderer only; the callback then copies that sprite
    /// to every other renderer. It depends on SelectType having filled m_fubaoshis, since index 0
    /// is read immediately.
    /// </summary>
    public void OnFubaoshiIconsClick(Transform tf)
    {
        int index = int.Parse(tf.name);
        GameAudio.Instance.PlayRandomSound();

        SpriteRenderer firstSR = m_fubaoshis[0];
        string spritePath = "Lv6/popup/fubaoshi/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(spritePath, firstSR,delegate (Texture2D obj)
        {
            firstSR.enabled = true;
            for (int i = 1; i < m_fubaoshis.Count; i++)
            {
                m_fubaoshis[i].enabled = true;
                m_fubaoshis[i].sprite = firstSR.sprite;
            }
        }));

    }
    public void OnShengziIconsClick(Transform tf)
    {
        int index = int.Parse(tf.name);
        GameAudio.Instance.PlayRandomSound();
        // Folder depends on the necklace type: type 2 with icon "5" gives
        // Lv6/popup/shengzi2/5.png.
        string spritePath = "Lv6/popup/shengzi"+m_typeIndex + "/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(spritePath, m_shengzi,delegate (Texture2D obj)
        {
            m_shengzi.enabled = true;
        }));
    }

    /// <summary>
    /// Bar currently shown in the second sidebar; null after HideSideBar2nd, so the same bar can be
    /// shown again.
    /// </summary>
    RectTransform m_curBarShowing;
    public void ShowSideBar2nd(RectTransform bar)
    {
        // Clicking the bar that is already shown is ignored, which avoids replaying the slide-in.
        if (m_curBarShowing == bar)
        {
            return;
        }
        StartCoroutine(ShowSideBar2ndAnim(bar));
    }
    IEnumerator ShowSideBar2ndAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);
        // The bar is set as current only after the 0.15 s wait, so this check normally passes and
        // runs the hide step first.
        if (m_curBarShowing != bar)
        {
            yield return StartCoroutine(HideSideBar2ndAnim());
        }
        GameAudio.Instance.PlaySidebar();
        m_curBarShowing = bar;
        m_sideBar2nd.DOKill();

        m_sideBar2nd.gameObject.SetActive(true);
        // Clearing comes before reparenting, otherwise the new bar would be child 0 and would be
        // moved out.
        ClearSideBar2ndContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(m_sideBar2ndContent);

        bar.localScale = Vector3.one;
        // The bar starts offset right by 30% of its width (a width of 400 starts at x 120) and
        // eases back to x 0 over 1 s after a 0.1 s delay.
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);
        // Matches the content width to the bar and resets its position, so the scroll view starts
        // at the left edge.
        m_sideBar2ndContent.sizeDelta = new Vector2(bar.sizeDelta.x, m_sideBar2ndContent.sizeDelta.y);
        m_sideBar2ndContent.anchoredPosition = Vector2.zero;

        bar.DOKill();
        bar.DOAnchorPosX(0, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// Only child 0 is removed. It is reparented under this controller, parked at (2000, 2000) and
    /// deactivated, so it can be shown again later.
    /// </summary>
    private void ClearSideBar2ndContent()
    {
        if (m_sideBar2ndContent.childCount > 0)
        {
            RectTransform preChild = m_sideBar2ndContent.GetChild(0) as RectTransform;
            preChild.SetParent(this.transform);
            preChild.anchoredPosition = new Vector2(2000, 2000);
            preChild.gameObject.SetActive(false);
        }
    }
    public void HideSideBar2nd()
    {
        m_curBarShowing = null;
        StartCoroutine(HideSideBar2ndAnim());
    }
    /// <summary>
    /// Waits 0.15 s and then stops any tweens on the second sidebar; it does not deactivate it.
    /// </summary>
    IEnumerator HideSideBar2ndAnim()
    {
        yield return new WaitForSeconds(0.15f);
        m_sideBar2nd.DOKill();
    }

    public override void OnClickClose()
    {
        // The base close runs first, then the sidebars and close button are hidden.
        base.OnClickClose();
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
        m_closeBtn.gameObject.SetActive(false);
    }
}
