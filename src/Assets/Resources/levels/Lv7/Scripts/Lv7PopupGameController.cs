/*
 * Runs a popup mini-game where the player fills bench items with bottle, NaixiTop and XiGuang
 * sprites and pours milk by dropping a Naixi tool on a bowl. InitGame hides every bar and the
 * close button, records the secondary content width, assigns preloaded sprites and greys out bench
 * items 3 and 4. StartGame shows the main bar and, after 0.4 s, the bottle-front icons. Bench
 * clicks swap which icon bar sits in the shared secondary content through ShowSideBar2nd, and icon
 * clicks load a sprite into the matching renderer. A completed pour unlocks bench item 3, and
 * picking a top unlocks item 4.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Lv7PopupGameController : BasePopupGame
{
    //表现性
    public Transform m_sideBar;
    public Transform m_sideBar2nd;
    public RectTransform m_sideBar2ndContent;
    public RectTransform m_lv7PopupBottleFrontIcons;
    public RectTransform m_lv7PopupBottleToolsIcons;
    public RectTransform m_lv7PopupNaixiTopIcons;
    public RectTransform m_lv7PopupXiguangIcons;
    public SpriteRenderer m_bottle;
    public SpriteRenderer m_naixiTop;
    public SpriteRenderer m_xiGuang;
    public Transform m_milkContainer;
    public Transform m_bowlAnim;
    public Transform m_closeBtn;
    public Particle2DSystem m_apperParticle;

    /// <summary>
    /// Indexed 0–3 for bench items 1–4, so it needs at least four entries or OnBenchItemClick
    /// throws IndexOutOfRangeException; entries are only ever set to true here.
    /// </summary>
    public bool[] m_checkToolFinish;
    public Transform m_finishBottle;

    /// <summary>
    /// Recorded in InitGame before any bar is parented in, and restored before every bar swap, so
    /// each scroll decision compares against the original width rather than the width left by the
    /// previous bar.
    /// </summary>
    private float m_sideBar2ndContentInitWidth = 0f;

    public Image m_bg;
    public SpriteRenderer m_milk1;
    public SpriteRenderer m_milk2;
    public SpriteRenderer m_milk3;
    public SpriteRenderer m_milk4;

    public Transform m_benchItem1;
    public Transform m_benchItem2;
    public Transform m_benchItem3;
    public Transform m_benchItem4;

    protected override void InitGame()
    {
        m_closeBtn.gameObject.SetActive(false);
        m_sideBar.gameObject.SetActive(false);
        m_sideBar2nd.gameObject.SetActive(false);
        m_lv7PopupBottleFrontIcons.gameObject.SetActive(false);
        m_lv7PopupBottleToolsIcons.gameObject.SetActive(false);
        m_lv7PopupNaixiTopIcons.gameObject.SetActive(false);
        m_lv7PopupXiguangIcons.gameObject.SetActive(false);
        m_sideBar2ndContentInitWidth = m_sideBar2ndContent.sizeDelta.x;

        m_bg.sprite = loadedSprite["Lv7/popup/bg.png"];
        m_milk1.sprite = loadedSprite["Lv7/popup/milk/1.png"];
        m_milk2.sprite = loadedSprite["Lv7/popup/milk/2.png"];
        m_milk3.sprite = loadedSprite["Lv7/popup/milk/3.png"];
        m_milk4.sprite = loadedSprite["Lv7/popup/milk/4.png"];

        // Greys out bench items 3 and 4 (120/255 ≈ 0.47 per channel) and disables their touch
        // scaling; they are re-enabled one at a time later in the game.
        ActiveTools(false);
    }

    protected override void StartGame()
    {
        m_sideBar.gameObject.SetActive(true);

        GameAudio.Instance.PlayVO(58);

        // m_curBarShowing is still null at this point, so this first ShowSideBar2nd call is never
        // skipped by its same-bar guard.
        PerformKit.performWithDelay(delegate ()
        {
            ShowSideBar2nd(m_lv7PopupBottleFrontIcons);
        } , 0.4f);
    }


    /// <summary>
    /// When active is true, only the item matching index (3 or 4) is touched, so any other index,
    /// including the default 0, does nothing; when false, both items are reset whatever index is.
    /// Items 1 and 2 are never changed here.
    /// </summary>
    public void ActiveTools(bool active, int index = 0)
    {
        if (active)
        {
            if (index == 3)
            {
                m_benchItem3.GetComponent<UITouchScale>().enabled = true;
                m_benchItem3.Find("Target").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            if (index == 4)
            {
                m_benchItem4.GetComponent<UITouchScale>().enabled = true;
                m_benchItem4.Find("Target").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            m_benchItem3.GetComponent<UITouchScale>().enabled = false;
            m_benchItem3.Find("Target").GetComponent<Image>().color = new Color(120f / 255f, 120f / 255f, 120f / 255f, 1f);
            m_benchItem4.GetComponent<UITouchScale>().enabled = false;
            m_benchItem4.Find("Target").GetComponent<Image>().color = new Color(120f / 255f, 120f / 255f, 120f / 255f, 1f);
        }
    }

    /// <summary>
    /// Dragging, the tool component and its drag target are all switched off before the coroutine
    /// starts, so the tool cannot trigger again while the roughly 2.4 s animation runs; the
    /// coroutine turns them back on at its end.
    /// </summary>
    public void OnNaixiToolHover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(false);
        m_bowlAnim.gameObject.SetActive(true);
        StartCoroutine(OnNaixiToolHoverAnim(tool));
    }

    IEnumerator OnNaixiToolHoverAnim(CollisionTriggerTool tool)
    {
        // Hides Milk children "1" to "4" and then shows the one named after the tool. The tool's
        // GameObject name must therefore match a child here and in m_milkContainer, or Find
        // returns null and the next call throws. For example, a tool named "2" shows Milk/2.
        Transform bowlMilk = m_bowlAnim.Find("Milk");
        for (int i = 0; i < 4; i++)
        {
            bowlMilk.Find((i + 1).ToString()).gameObject.SetActive(false);
        }
        bowlMilk.Find(tool.transform.name).gameObject.SetActive(true);
        TransformKit.SpriteFadeIn(bowlMilk.Find(tool.transform.name));

        // Timeline: a 0.2 s fade-in, then the animator starts, then 0.2 s later particles play,
        // then a 2 s hand-over from bowl milk to container milk.
        yield return new WaitForSeconds(0.2f);
        
        m_bowlAnim.GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(0.2f);
        
        Transform particle = m_bowlAnim.Find("particle");
        particle.gameObject.SetActive(true);
        ParticleSystem particleSystem = particle.GetComponent<ParticleSystem>();
        particleSystem.Play();
        
        // Passes 2 to both fades, the same length as the wait below, so the bowl milk fades out
        // while the container milk fades in.
        TransformKit.SpriteFadeOut(bowlMilk.Find(tool.transform.name), 2);
        // The container renderer is enabled first, because a disabled SpriteRenderer would stay
        // invisible during the fade-in.
        m_milkContainer.Find(tool.transform.name).GetComponent<SpriteRenderer>().enabled = true;
        TransformKit.SpriteFadeIn(m_milkContainer.Find(tool.transform.name), 2);
        

        yield return new WaitForSeconds(2);

        m_apperParticle.gameObject.SetActive(true);
        m_apperParticle.Play();
        GameAudio.Instance.PlayToolComplete();

        m_bowlAnim.gameObject.SetActive(false);
        // Undoes the lock-out from OnNaixiToolHover in reverse order after sending the tool back
        // through its drager.
        tool.GetComponent<UGUIDrag>().dragTarget.gameObject.SetActive(true);
        tool.drager.BackPosition();

        tool.SetDragEnable(true);
        tool.enabled = true;
        // Repeated pours call this again and just set the same enabled flag and white colour.
        ActiveTools(true, 3);
    }

    void CheckCanFinish()
    {
    }

    // 台面按钮事件
    public void OnBenchItemClick(int index)
    {
        // Only values 1–4 do anything here; any other index falls through to CheckCanFinish alone.
        // Case 4 also reveals the close button, so the button appears only after the XiGuang bar
        // has been opened.
        switch (index)
        {
            case 1:
                ShowSideBar2nd(m_lv7PopupBottleFrontIcons);
                m_checkToolFinish[0] = true;
                break;
            case 2:
                ShowSideBar2nd(m_lv7PopupBottleToolsIcons);
                m_checkToolFinish[1] = true;
                break;
            case 3:
                ShowSideBar2nd(m_lv7PopupNaixiTopIcons);
                m_checkToolFinish[2] = true;
                break;
            case 4:
                ShowSideBar2nd(m_lv7PopupXiguangIcons);
                m_checkToolFinish[3] = true;
                m_closeBtn.gameObject.SetActive(true);
                break;
        }
        CheckCanFinish();
    }

    //奶瓶图标事件
    public void OnBottleIconsClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();

        // Bottle icon names are zero-based, so icon "0" loads bottle/1.png. The NaixiTop and
        // XiGuang handlers use the name directly. A name that is not an integer throws
        // FormatException.
        int i = int.Parse(tf.name);
        i++;
        string strF = "Lv7/popup/bottle/" + i + ".png";
        StartCoroutine(LoadSpriteAndReplace(strF, m_bottle, delegate(Texture2D obj)
        {
            m_bottle.enabled = true;
        }));
    }

    //奶嘴图标事件
    public void OnNaixiTopIconsClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();
        int i = int.Parse(tf.name);
        // Bench item 4 is unlocked as soon as any top is picked, before its sprite has loaded.
        ActiveTools(true, 4);

        string strF = "Lv7/popup/naixi_top/" + i + ".png";
        StartCoroutine(LoadSpriteAndReplace(strF, m_naixiTop, delegate(Texture2D obj)
        {
            m_naixiTop.enabled = true;
        }));
    }

    //西光图标事件
    public void OnXiGuangIconsClick(Transform tf)
    {
        GameAudio.Instance.PlayRandomSound();

        int i = int.Parse(tf.name);
        string strF = "Lv7/popup/xi_guang/" + i + ".png";
        StartCoroutine(LoadSpriteAndReplace(strF, m_xiGuang, delegate(Texture2D obj)
        {
            m_xiGuang.enabled = true;
        }));
    }



    /****************toolbrand图标相关*******************/

    private RectTransform m_curBarShowing;
    /// <summary>
    /// m_curBarShowing is set only after the 0.15 s wait inside the coroutine, so this guard
    /// compares only against a bar whose animation has already reached that point.
    /// </summary>
    public void ShowSideBar2nd(RectTransform bar)
    {
        if (m_curBarShowing == bar)
        {
            return;
        }

        StartCoroutine(ShowSideBar2ndAnim(bar));
    }

    IEnumerator ShowSideBar2ndAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);
        // Switching away from a different bar adds a further 0.15 s through HideSideBar2ndAnim, so
        // a swap takes about 0.3 s before the new bar appears.
        if (m_curBarShowing != bar)
        {
            yield return StartCoroutine(HideSideBar2ndAnim());
        }


        GameAudio.Instance.PlaySidebar();

        m_curBarShowing = bar;
        m_sideBar2nd.DOKill();
        m_sideBar2nd.gameObject.SetActive(true);

        // Only child 0 is moved back under this transform, parked at (2000, 2000) and deactivated.
        // This relies on the content holding one bar at a time, which this method keeps because
        // each new bar is added only after the old one is removed.
        ClearSideBar2ndContent();// 清理2nd上的物体
        m_sideBar2ndContent.sizeDelta =  new Vector2(m_sideBar2ndContentInitWidth, m_sideBar2ndContent.sizeDelta.y);
        bar.gameObject.SetActive(true);
        bar.SetParent(m_sideBar2ndContent);
        bar.localScale = Vector3.one;

        // The bar starts 30% of its width to the right (a 900-wide bar starts at x = 270) and
        // slides to 0 over 1 s with an OutBack ease after a 0.1 s delay.
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);

        bool notNeedScroll = false;
        // Example: with an initial width of 600, a 900-wide bar gives 600 >= 900 false, so
        // scrolling is enabled; a 500-wide bar gives true, so ScrollRect is disabled. Either way,
        // the content is then resized to the bar's width.
        if (m_sideBar2ndContent.sizeDelta.x >= bar.sizeDelta.x)
        {
            notNeedScroll = true;
        }

        m_sideBar2ndContent.sizeDelta =  new Vector2(bar.sizeDelta.x, m_sideBar2ndContent.sizeDelta.y);
        // Resets the content to the origin so a scroll offset left by the previous bar does not
        // carry over.
        m_sideBar2ndContent.anchoredPosition = Vector2.zero;

        bar.DOKill();
        bar.DOAnchorPosX(0f, 1f).SetEase(Ease.OutBack).SetDelay(0.1f);

        if (notNeedScroll)
        {
            m_sideBar2nd.GetComponent<ScrollRect>().enabled = false;
        }
        else
        {
            m_sideBar2nd.GetComponent<ScrollRect>().enabled = true;
        }
    }

    void ClearSideBar2ndContent()
    {
        if (m_sideBar2ndContent.childCount > 0)
        {
            RectTransform rectTF = m_sideBar2ndContent.GetChild(0) as RectTransform;
            rectTF.SetParent(transform);
            rectTF.anchoredPosition = new Vector2(2000f, 2000f);
            rectTF.gameObject.SetActive(false);
        }
    }

    public void HideSideBar2nd()
    {
        // Cleared first so that a later ShowSideBar2nd with the same bar is not skipped; the bar
        // itself stays in the content until the next show clears it.
        m_curBarShowing = null;
        StartCoroutine(HideSideBar2ndAnim());
    }

    IEnumerator HideSideBar2ndAnim()
    {
        yield return new WaitForSeconds(0.15f);
        m_sideBar2nd.DOKill();
    }

}
