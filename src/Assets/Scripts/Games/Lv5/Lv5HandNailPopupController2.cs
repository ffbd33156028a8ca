/*
 * Runs a painting popup. The painter is set up and style-specific mask, background and cover
 * textures load, then the player picks one of four icon bars, which is moved into the secondary
 * side bar's content. Update treats the content's first child as a mode switch, so strokes reach
 * the painter only while a coarse or fine pen bar sits there. Icon clicks set brush size, colour
 * or erase mode, or load sprites for the two overlay renderers. Both close paths copy the
 * painter's render texture into m_paintFinalTex before the base close runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lv5HandNailPopupController2 : BasePopupGame
{
    public RenderTexturePainter m_paintCanvas;

    public SpriteRenderer m_yingzhang;
    public SpriteRenderer m_zhuangshi;
    public SpriteRenderer m_paintBg;
    public SpriteRenderer m_paintCover;

    public Transform m_sideBar;
    public Transform m_sideBar2nd;
    public RectTransform m_sideBar2ndContent;
    public RectTransform m_lv5HandNailPenCuIcons;
    public RectTransform m_lv5HandNailPenXiIcons;
    public RectTransform m_lv5HandNailYingzhangIcons;
    public RectTransform m_lv5HandNailDecorateIcons;

    public Transform m_closeBtn;
    public Transform m_applyAllBtn;
    public Transform m_model;
    /// <summary>
    /// CPU-side copy of the painted result, filled by SaveDrawCanvas on either close path; it stays
    /// null until one of them runs.
    /// </summary>
    public Texture2D m_paintFinalTex;
    public bool m_yingzhangHadSprite;
    public bool m_zhaungshiHadSprite;

    protected string m_dragingToolSoundId;
    /// <summary>
    /// Picks the folder under Lv5/foot_popup/style/ for the paint, bg and cover textures; for
    /// example, 1 gives Lv5/foot_popup/style/1/paint.png.
    /// </summary>
    public int m_style = 1;

    /// <summary>
    /// Set only by OnClickApplyAll and never cleared here, so it tells which way the popup was last
    /// closed.
    /// </summary>
    public bool m_applyAll;

    public Image m_bg;
    public Image m_model2;

    protected override void InitGame()
    {
        m_paintCanvas.Init();

        m_paintCanvas.canvasMat.SetFloat("_BlendSrc", 1);

        // All icon bars and both finish buttons start hidden; a bar appears only through
        // ShowSideBar2nd, and the buttons only through ShowFinishButton.
        m_lv5HandNailPenCuIcons.gameObject.SetActive(false);
        m_lv5HandNailPenXiIcons.gameObject.SetActive(false);
        m_lv5HandNailYingzhangIcons.gameObject.SetActive(false);
        m_lv5HandNailDecorateIcons.gameObject.SetActive(false);

        m_closeBtn.gameObject.SetActive(false);
        m_applyAllBtn.gameObject.SetActive(false);

        string texPath = "Lv5/foot_popup/style/" + m_style + "/paint.png";
        // Texture loads run as coroutines, so the mask is assigned in this callback some frames
        // later, not before InitGame returns.
        StartCoroutine(LoadTexture(texPath, (Texture2D obj) => { m_paintCanvas.maskTexture = obj; }));

        string bgPath = "Lv5/foot_popup/style/" + m_style + "/bg.png";
        StartCoroutine(LoadSpriteAndReplace(bgPath, m_paintBg, (Texture2D obj) => { }));

        string coverPath = "Lv5/foot_popup/style/" + m_style + "/cover.png";
        StartCoroutine(LoadSpriteAndReplace(coverPath, m_paintCover, (Texture2D obj) => { }));

        // These sprites are read straight from the preloaded dictionary, so a missing key throws
        // instead of leaving the sprite empty.
        m_bg.sprite = loadedSprite["Lv5/hand_popup/bg.png"];
        m_model2.sprite = loadedSprite["Lv5/foot_popup/model.png"];
    }

    protected override void StartGame()
    {
        if (!((Lv5Manager)BaseSalonManager.Instance).m_popupHadPlayVoice)
        {
            ((Lv5Manager)BaseSalonManager.Instance).m_popupHadPlayVoice = true;
            GameAudio.Instance.PlayVO(40);
        }
        // One second after start the coarse pen bar opens by default, which also turns on drawing
        // in Update.
        PerformKit.performWithDelay(delegate
        {
            ShowSideBar2nd(m_lv5HandNailPenCuIcons);
        }, 1f);
    }

    public void OnBenchClick(int index)
    {
        // Indices 1 to 4 open the coarse pen, fine pen, m_yingzhang and decorate bars; any other
        // index opens nothing but still reveals the finish buttons below.
        switch (index)
        {
            case 1:
                ShowSideBar2nd(m_lv5HandNailPenCuIcons);
                break;
            case 2:
                ShowSideBar2nd(m_lv5HandNailPenXiIcons);
                break;
            case 3:
                ShowSideBar2nd(m_lv5HandNailYingzhangIcons);
                break;
            case 4:
                ShowSideBar2nd(m_lv5HandNailDecorateIcons);
                break;
            default:
                break;
        }

        ShowFinishButton();
    }

    void ShowFinishButton()
    {
        m_closeBtn.gameObject.SetActive(true);
        m_applyAllBtn.gameObject.SetActive(true);
    }

    public void OnPenCuIconClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();
        m_paintCanvas.brushScale = 0.32f;
        // The icon's GameObject name carries its meaning. "-1" selects the eraser and keeps the
        // previous colour and paint type. Any other name is parsed as an int and shifted by one
        // for the colour table, so an icon named "0" asks for colour 1. A non-numeric name makes
        // int.Parse throw.
        string iconName = tf.name;
        if (iconName == "-1")
        {
            m_paintCanvas.isErase = true;
        }
        else
        {
            m_paintCanvas.isErase = false;
            m_paintCanvas.paintType = RenderTexturePainter.PaintType.DrawLine;
            m_paintCanvas.penColor = ConfigGameColor.Instance.GetLv5HandPopCuColor(int.Parse(iconName) + 1);
        }
        ShowFinishButton();
    }

    public void OnPenXiIconClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();
        // The fine pen uses half the coarse pen's 0.32 brush scale.
        m_paintCanvas.brushScale = 0.16f;
        string iconName = tf.name;
        if (iconName == "-1")
        {
            m_paintCanvas.isErase = true;
        }
        else
        {
            m_paintCanvas.isErase = false;
            m_paintCanvas.paintType = RenderTexturePainter.PaintType.DrawLine;
            m_paintCanvas.penColor = ConfigGameColor.Instance.GetLv5HandPopXiColor(int.Parse(iconName) + 1);
        }
    }

    public void OnYingzhangIconClick(Transform tf)
    {
        // A name of zero or below hides the overlay and clears its flag. A positive n loads
        // Lv5/foot_popup/yinzhang/seal_n.png, so "3" gives seal_3.png, and the renderer is enabled
        // only when that load calls back.
        int index = int.Parse(tf.name);
        if (index <= 0)
        {
            m_yingzhang.enabled = false;
            m_yingzhangHadSprite = false;
        }
        else
        {
            GameAudio.Instance.PlayRandomSound();
            m_yingzhangHadSprite = true;
            string yinzhangResPath = "Lv5/foot_popup/yinzhang/seal_" + index + ".png";
            StartCoroutine(LoadSpriteAndReplace(yinzhangResPath, m_yingzhang, delegate {  m_yingzhang.enabled = true; }));
        }
    }

    public void OnZhuangshiIconClick(Transform tf)
    {
        // Same scheme as OnYingzhangIconClick, loading decorate_n.png from the zhuangshi folder
        // and tracking it in m_zhaungshiHadSprite.
        int index = int.Parse(tf.name);
        if (index <= 0)
        {
            m_zhuangshi.enabled = false;
            m_zhaungshiHadSprite = false;
        }
        else
        {
            GameAudio.Instance.PlayRandomSound();
            m_zhaungshiHadSprite = true;
            string zhuangshiResPath = "Lv5/foot_popup/zhuangshi/decorate_" + index + ".png";
            StartCoroutine(LoadSpriteAndReplace(zhuangshiResPath, m_zhuangshi, delegate { m_zhuangshi.enabled = true; }));
        }
    }

    void Update()
    {
        RectTransform content = m_sideBar2ndContent;
        // Input is ignored while an IapPopup instance exists or while the content holds no bar.
        if (IapPopup.Instance == null && content.childCount > 0)
        {
            if (content.GetChild(0) == m_lv5HandNailPenCuIcons || content.GetChild(0) == m_lv5HandNailPenXiIcons)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The looping pen sound starts on press, and its id is kept so the release
                    // branch stops exactly that sound.
                    m_dragingToolSoundId = AudioManager.Instance.PlayMusic("Project/pen", 1f, true, false);
                }

                if (Input.GetMouseButton(0))
                {
                    // GetMouseButton is already true in the press frame, so the first stroke point
                    // is drawn in the same frame the sound starts.
                    m_paintCanvas.Drawing(Input.mousePosition);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // Reached only in the release frame, once GetMouseButton has turned false;
                    // EndDraw closes the stroke before the sound id is cleared.
                    m_paintCanvas.EndDraw();
                    if (!string.IsNullOrEmpty(m_dragingToolSoundId))
                    {
                        AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
                        m_dragingToolSoundId = null;
                    }
                }
            }
        }
    }

    public override void OnClickClose()
    {
        // The snapshot is taken before base.OnClickClose runs, and both side bars are hidden
        // afterwards.
        SaveDrawCanvas();
        base.OnClickClose();
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
    }

    public void OnClickApplyAll()
    {
        // Same sequence as OnClickClose, except that m_applyAll is raised first, so it is already
        // true when the base close runs.
        m_applyAll = true;
        SaveDrawCanvas();
        base.OnClickClose();
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
    }

    void SaveDrawCanvas()
    {
        m_paintFinalTex = toTexture2D(m_paintCanvas.renderTexture);
    }

    Texture2D GetRTPixels(RenderTexture rt)
    {
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(rt.width, rt.height);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
  
        RenderTexture.active = currentActiveRT;
        return tex;
    }

    Texture2D toTexture2D(RenderTexture rTex)
    {
        // ReadPixels copies from the active render texture, so rTex is made active for the read
        // and the previous one is restored; Apply then uploads the mip-free ARGB32 copy.
        Texture2D tex = new Texture2D(rTex.width, rTex.height, TextureFormat.ARGB32, false);
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = rTex;
        tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        tex.Apply();
        RenderTexture.active = currentActiveRT;
        return tex;
    }

    /// <summary>
    /// The bar shown in the secondary side bar. It is set only after the show delay and lets
    /// ShowSideBar2nd skip reopening the same bar.
    /// </summary>
    RectTransform m_curBarShowing;
    public void ShowSideBar2nd(RectTransform bar)
    {
        if (m_curBarShowing == bar)
            return;

        StartCoroutine(ShowSideBar2ndAnim(bar));
    }

    IEnumerator ShowSideBar2ndAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);

        GameAudio.Instance.PlaySidebar();
        m_curBarShowing = bar;
        // After a 0.15 s wait, any running tween on the side bar is killed before the side bar is
        // shown.
        m_sideBar2nd.DOKill();
        m_sideBar2nd.gameObject.SetActive(true);
        // The previous bar is moved out first, so the content's first child is always the new bar,
        // which Update relies on to decide whether drawing is active.
        ClearSideBar2ndContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(m_sideBar2ndContent);
        bar.localScale = Vector3.one;
        // The bar starts offset right by 30 % of its width (120 for a 400-wide bar) and, after a
        // 0.1 s delay, slides to 0 over one second with an OutBack overshoot. The content is first
        // resized to the bar's width and reset to the origin.
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);
        m_sideBar2ndContent.sizeDelta = new Vector2(bar.sizeDelta.x, m_sideBar2ndContent.sizeDelta.y);
        m_sideBar2ndContent.anchoredPosition = Vector2.zero;

        bar.DOKill();
        bar.DOAnchorPosX(0, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    void ClearSideBar2ndContent()
    {
        if (m_sideBar2ndContent.childCount > 0)
        {
            // Only child 0 is handled, because each show clears the content before adding its bar.
            // The removed bar goes back under the popup, is placed at (2000, 2000) and is
            // deactivated.
            RectTransform tf = m_sideBar2ndContent.GetChild(0) as RectTransform;
            tf.SetParent(transform);
            tf.anchoredPosition = new Vector2(2000, 2000);
            tf.gameObject.SetActive(false);
        }
    }
}
