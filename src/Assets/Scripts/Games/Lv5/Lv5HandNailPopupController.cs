/*
 * Runs a hand-nail painting popup. InitGame hides every icon bar and both finish buttons, loads
 * the paint mask, background and cover from paths built from m_style, and sets the popup's
 * background and model sprites from already loaded entries. StartGame plays a voice line once per
 * Lv5Manager and, after a second, shows the coarse pen bar. Icon handlers set the painter's brush
 * size, erase mode and color, or swap the m_yingzhang and m_zhuangshi sprites, while Update passes
 * mouse input to the painter only when a pen bar is in the side bar. Both close paths copy the
 * painted render texture into m_paintFinalTex before the base close runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Lv5HandNailPopupController : BasePopupGame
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
    public Texture2D m_paintFinalTex;
    public bool m_yingzhangHadSprite = false;
    public bool m_zhaungshiHadSprite = false;
	public int m_style = 1;
    protected string m_dragingToolSoundId;
    public bool m_applyAll;
    public Image m_bg;
    public Image m_model2;

    RectTransform m_curBarShowing;

    protected override void InitGame()
    {
        m_paintCanvas.Init();
        m_paintCanvas.canvasMat.SetFloat("_BlendSrc", 1);
        m_lv5HandNailPenCuIcons.gameObject.SetActive(false);
        m_lv5HandNailPenXiIcons.gameObject.SetActive(false);
        m_lv5HandNailYingzhangIcons.gameObject.SetActive(false);
        m_lv5HandNailDecorateIcons.gameObject.SetActive(false);
        m_closeBtn.gameObject.SetActive(false);
        m_applyAllBtn.gameObject.SetActive(false);

       
		// With m_style 1 this builds Lv5/hand_popup/style/1/paint.png; the painter's maskTexture
		// is set only when the coroutine's callback runs, not before InitGame returns.
		string maskPath = StringKit.CombineString(new string[] { "Lv5/hand_popup/style/", m_style.ToString(), "/paint.png" });
        StartCoroutine(LoadTexture(maskPath, (obj) =>
        {
            m_paintCanvas.maskTexture = obj;
        }));




		string paintBackPath = StringKit.CombineString(new string[] { "Lv5/hand_popup/style/", m_style.ToString(), "/bg.png" });
        // The callback is empty because the load itself targets m_paintBg.
        StartCoroutine(LoadSpriteAndReplace(paintBackPath, m_paintBg, (obj) =>
        {
        }));




        string paintCoverPath = StringKit.CombineString(new string[] { "Lv5/hand_popup/style/", m_style.ToString(), "/cover.png" });
        StartCoroutine(LoadSpriteAndReplace(paintCoverPath, m_paintCover, (obj) =>
        {
        }));


        // These entries are read by key rather than loaded here, so they must already be in
        // loadedSprite when InitGame runs.
        m_bg.sprite = loadedSprite[ "Lv5/hand_popup/bg.png"];
        m_model2.sprite = loadedSprite["Lv5/hand_popup/model.png"];
	}

    protected override void StartGame()
    {
        // The flag lives on the shared Lv5Manager, so voice 40 plays only the first time this
        // popup starts, not on every opening.
        if (!(BaseSalonManager.Instance as Lv5Manager).m_popupHadPlayVoice)
        {
            (BaseSalonManager.Instance as Lv5Manager).m_popupHadPlayVoice = true;
            GameAudio.Instance.PlayVO(40);
        }

        // One second after start, the coarse pen bar opens by default.
        PerformKit.performWithDelay(() =>
        {
            ShowSideBar2nd(m_lv5HandNailPenCuIcons);
        }, 1f);
        
    }

   
    /// <summary>
    /// Indexes 1 to 4 choose a bar; any other index shows no bar but still reveals the finish
    /// buttons.
    /// </summary>
    public void OnBenchClick(int index)
    {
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
        }
        ShowFinishButton();
    }


    void ShowFinishButton()
    {
        m_closeBtn.gameObject.SetActive(true);
        m_applyAllBtn.gameObject.SetActive(true);
    }


    /// <summary>
    /// The icon's name is its color index. "-1" switches to erasing and keeps the last color and
    /// paint type; name n picks color n+1, so icon "0" gives color 1. Any other non-numeric name
    /// makes int.Parse throw. The brush scale is twice the thin pen's 0.16.
    /// </summary>
    public void OnPenCuIconClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();
        m_paintCanvas.brushScale = 0.32f;

        string idx = tf.name;
        if (idx == "-1")
        {
            m_paintCanvas.isErase = true;
        }
        else
        {
            m_paintCanvas.isErase = false;
            m_paintCanvas.paintType = RenderTexturePainter.PaintType.DrawLine;
            m_paintCanvas.penColor = ConfigGameColor.Instance.GetLv5HandPopCuColor(int.Parse(idx)+1);
        }

        ShowFinishButton();
    }


    /// <summary>
    /// Uses the same naming scheme as OnPenCuIconClick with half the brush scale, but does not
    /// reveal the finish buttons.
    /// </summary>
    public void OnPenXiIconClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();
        m_paintCanvas.brushScale = 0.16f;
        string idx = tf.name;
        if (idx == "-1")
        {
            m_paintCanvas.isErase = true;
        }
        else
        {
            m_paintCanvas.isErase = false;
            m_paintCanvas.paintType = RenderTexturePainter.PaintType.DrawLine;
            m_paintCanvas.penColor = ConfigGameColor.Instance.GetLv5HandPopXiColor(int.Parse(idx)+1);
        }

    }


    /// <summary>
    /// A name of 0 or less hides the seal and clears the flag, with no sound. A positive n loads
    /// seal_n. The flag is set at once, but the renderer is enabled only when the sprite load calls
    /// back.
    /// </summary>
    public void OnYingzhangIconClick(Transform tf)
    {
        int idx = int.Parse(tf.name);
        if (idx <= 0)
        {
            m_yingzhang.enabled = false;
            m_yingzhangHadSprite = false;
            return;
        }

        m_yingzhangHadSprite = true;
        GameAudio.Instance.PlayRandomSound();
        string imgName = "Lv5/hand_popup/yinzhang/seal_" + idx + ".png";
        StartCoroutine(LoadSpriteAndReplace(imgName, m_yingzhang, (obj) =>
        {
            m_yingzhang.enabled = true;
        }));
    }


    /// <summary>
    /// Follows the same rules as OnYingzhangIconClick, loading decorate_n into m_zhuangshi.
    /// </summary>
    public void OnZhuangshiIconClick(Transform tf)
    {
        int idx = int.Parse(tf.name);
        if (idx <= 0) {
            m_zhuangshi.enabled = false;
            m_zhaungshiHadSprite = false;
            return;
        }

        GameAudio.Instance.PlayRandomSound();
        m_zhaungshiHadSprite = true;
        string imgName = "Lv5/hand_popup/zhuangshi/decorate_" + idx + ".png";
        StartCoroutine(LoadSpriteAndReplace(imgName, m_zhuangshi, (obj) =>
        {
            m_zhuangshi.enabled = true;
        }));
    }


    void Update()
    {
		Transform tf = m_sideBar2ndContent;
        // Painting is blocked while an IapPopup instance exists.
        if (IapPopup.Instance == null && tf.childCount > 0)
        {
            // Only child 0 is checked, because ShowSideBar2ndAnim clears the content before adding
            // one bar.
            if (tf.GetChild(0) == m_lv5HandNailPenCuIcons || tf.GetChild(0) == m_lv5HandNailPenXiIcons)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The looping pen sound's id is kept so that the release can stop it.
                    m_dragingToolSoundId = AudioManager.Instance.PlayMusic("Project/pen", 1f, true);
                }

                // GetMouseButton is true on the press frame and every held frame, so Drawing runs
                // each of them. On the release frame it is false, which lets the else-if end the
                // stroke.
                if (Input.GetMouseButton(0))
                {
                    m_paintCanvas.Drawing(Input.mousePosition);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    m_paintCanvas.EndDraw();
                    if (!string.IsNullOrEmpty(m_dragingToolSoundId)) {
                        AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
                        m_dragingToolSoundId = null;
                    }
                }
            }
        }

    }



    public override void OnClickClose()
    {
		// The canvas is copied before the base close so m_paintFinalTex holds the finished
		// painting.
		SaveDrawCanvas ();
        base.OnClickClose();
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
    }


    public void OnClickApplyAll()
    {
        // The flag is set before saving and closing, so it is already true when the base close
        // runs.
        m_applyAll = true;
		SaveDrawCanvas ();
        base.OnClickClose();
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
    }



	void SaveDrawCanvas ()
	{
		m_paintFinalTex = toTexture2D (m_paintCanvas.renderTexture);
	}



    Texture2D GetRTPixels(RenderTexture rt)
    {
        // Remember currently active render texture
        RenderTexture currentActiveRT = RenderTexture.active;

        // Set the supplied RenderTexture as the active one
        RenderTexture.active = rt;

        // Create a new Texture2D and read the RenderTexture image into it
        Texture2D tex = new Texture2D(rt.width, rt.height);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);

        // Restore previously active render texture
        RenderTexture.active = currentActiveRT;
        return tex;
    }


    /// <summary>
    /// ReadPixels reads from RenderTexture.active, so rTex is made active, copied into a new ARGB32
    /// texture without mipmaps, and the previous active target is restored. Apply uploads the read
    /// pixels to the texture. Each call creates a new Texture2D.
    /// </summary>
    Texture2D toTexture2D(RenderTexture rTex)
    {
        Texture2D dest = new Texture2D(rTex.width, rTex.height, TextureFormat.ARGB32, false);
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = rTex;
        dest.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        dest.Apply();
        RenderTexture.active = currentActiveRT;
        return dest;
    }




    public void ShowSideBar2nd(RectTransform bar)
    {
        // m_curBarShowing changes only after the coroutine's 0.15 s wait, so this check only
        // catches a bar that has already been shown.
        if (m_curBarShowing == bar)
        {
            return;
        }
        StartCoroutine(ShowSideBar2ndAnim(bar));
    }

    /// <summary>
    /// After 0.15 s the current bar is parked, and the new bar is moved into the content and slid
    /// in.
    /// </summary>
    IEnumerator ShowSideBar2ndAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);
        GameAudio.Instance.PlaySidebar();

        
        m_curBarShowing = bar;
        // DOKill stops any running tweens so an earlier slide does not fight this one.
        m_sideBar2nd.DOKill();
        m_sideBar2nd.gameObject.SetActive(true);
        ClearSideBar2ndContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(m_sideBar2ndContent);
        bar.localScale = Vector3.one;
        // The bar starts 30% of its width to the right; a 400-wide bar starts at x 120, then
        // tweens to 0 over 1 s after 0.1 s, overshooting with OutBack.
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);

        // The content is resized to the bar's width so it fits exactly one bar.
        m_sideBar2ndContent.sizeDelta = new Vector2(bar.sizeDelta.x, m_sideBar2ndContent.sizeDelta.y);
        m_sideBar2ndContent.anchoredPosition = Vector2.zero;

        bar.DOKill();
        bar.DOAnchorPosX(0, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Only child 0 is handled. It goes back under the popup root and far off screen at (2000,
    /// 2000), then is deactivated so it can be reparented later.
    /// </summary>
    void ClearSideBar2ndContent()
    {
        if (m_sideBar2ndContent.childCount > 0)
        {
            RectTransform bar = m_sideBar2ndContent.GetChild(0) as RectTransform;
            bar.SetParent(transform);
            bar.anchoredPosition = new Vector2(2000, 2000);
            bar.gameObject.SetActive(false);
        }
    }


}
