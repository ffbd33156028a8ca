/*
 * Drives the level 6 dressup sidebar, which has two pages of tools. Each tool button opens its
 * icon bar and plays a voice line the first time. Each icon click forwards the parsed icon number
 * to the Lv6ViewController and marks that category as chosen. When a bar closes after a pick,
 * OnHideSideBar2ndCallBack ticks the matching tool slot and asks the manager to check for level
 * completion. After the eyeshadow bar closes, the sidebar switches to the second page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class Lv6UIController : BaseDressupUI
{
    /// <summary>
    /// Ordered slots: OnHideSideBar2ndCallBack ticks indices 1–3 of page 1 and 0–2 of page 2, so
    /// reordering them moves the ticks.
    /// </summary>
    public Transform[] m_sidebarToolsPage1;
    public Transform[] m_sidebarToolsPage2;
    public Transform m_pageUpBtn;
    public Transform m_pageDownBtn;

    public RectTransform m_Lv6EyeIcons;
    public RectTransform m_Lv6EyebrowIcons;
    public RectTransform m_Lv6EyeshadowIcons;
    public RectTransform m_Lv6EyelineIcons;
    public RectTransform m_Lv6LipIcons;
    public RectTransform m_Lv6BlushIcons;

    bool m_onEyeToolPlayedVoice;
    bool m_onEyebrowToolPlayedVoice;
    bool m_onEyeshadowToolPlayedVoice;
    bool m_onEyelineToolPlayedVoice;
    bool m_onLipToolPlayedVoice;
    bool m_onBlushToolPlayedVoice;

    /// <summary>
    /// Set by the icon handlers and never reset, so closing a bar ticks its tool only after at
    /// least one pick has been made in it.
    /// </summary>
    bool m_eyeIconsClicked;
    bool m_eyebrowIconsClicked;
    bool m_eyeshadowIconsClicked;
    bool m_eyelineIconsClicked;
    bool m_lipIconsClicked;
    bool m_blushIconsClicked;

    #region life circle
    /// <summary>
    /// Input is blocked for 1 s while the level opens; after that the tool sidebar is shown and the
    /// block layer is removed.
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
        BlockLayer.Show("BlockLayer2");
        PerformKit.performWithDelay(() =>
        {
            ShowToolSideBar(true);
            BlockLayer.Remove(0);
        }, 1);
    }
    #endregion

    /// <summary>
    /// Activates page 1 and hides page 2. Both pages reset to x -100 before the sidebar is shown
    /// again.
    /// </summary>
    public void OnSidebarPageUp()
    {
        for (int i = 0; i < m_sidebarToolsPage1.Length; i++)
        {
            m_sidebarToolsPage1[i].gameObject.SetActive(true);
            m_sidebarToolsPage1[i].SetLocalPosX(-100);
        }
        for (int i = 0; i < m_sidebarToolsPage2.Length; i++)
        {
            m_sidebarToolsPage2[i].gameObject.SetActive(false);
            m_sidebarToolsPage2[i].SetLocalPosX(-100);
        }
        ShowToolSideBar(true);
    }
    public void OnSidebarPageDown()
    {
        for (int i = 0; i < m_sidebarToolsPage1.Length; i++)
        {
            m_sidebarToolsPage1[i].gameObject.SetActive(false);
            m_sidebarToolsPage1[i].SetLocalPosX(-100);
        }
        for (int i = 0; i < m_sidebarToolsPage2.Length; i++)
        {
            m_sidebarToolsPage2[i].gameObject.SetActive(true);
            m_sidebarToolsPage2[i].SetLocalPosX(-100);
        }
        ShowToolSideBar(true);
    }

    /// <summary>
    /// Empty overrides replace the base hooks with no extra behaviour when the second sidebar opens
    /// or closes.
    /// </summary>
    protected override void OnShowSideBar2nd(RectTransform bar)
    {
    }
    protected override void OnHideSideBar2nd()
    {
    }

    #region tools
    public void OnEyeToolClick()
    {
        ShowSideBar2nd(m_Lv6EyeIcons);
        if (!m_onEyeToolPlayedVoice)
        {
            m_onEyeToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(42);
        }
    }
    public void OnEyebrowToolClick()
    {
        ShowSideBar2nd(m_Lv6EyebrowIcons);
        if (!m_onEyebrowToolPlayedVoice)
        {
            m_onEyebrowToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(43);
        }
    }
    public void OnEyeshadowToolClick()
    {
        ShowSideBar2nd(m_Lv6EyeshadowIcons);

        if (!m_onEyeshadowToolPlayedVoice)
        {
            m_onEyeshadowToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(44);
        }
    }
    public void OnEyelineToolClick()
    {
        ShowSideBar2nd(m_Lv6EyelineIcons);

        if (!m_onEyelineToolPlayedVoice)
        {
            m_onEyelineToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(45);
        }
    }
    public void OnLipToolClick()
    {
        ShowSideBar2nd(m_Lv6LipIcons);
        if (!m_onLipToolPlayedVoice)
        {
            m_onLipToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(46);
        }
    }
    public void OnBlushToolClick()
    {
        ShowSideBar2nd(m_Lv6BlushIcons);
        if (!m_onBlushToolPlayedVoice)
        {
            m_onBlushToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(47);
        }
    }
    /// <summary>
    /// Passes the click straight to the view, which must be a Lv6ViewController or the cast throws.
    /// </summary>
    public void OnNecklaceToolClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).OnNecklaceToolClick(tf);
    }
    #endregion

    #region icons click
    /// <summary>
    /// The icon object's name must be an integer (int.Parse); it is the index handed to the view,
    /// and the close/OK control is shown after each pick.
    /// </summary>
    public void OnEyeIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeEye(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);
        m_eyeIconsClicked = true;
    }
    public void OnEyebrowIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeEyebrow(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);
        m_eyebrowIconsClicked = true;
    }
    public void OnEyeshadowIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeEyeshadow(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);
        m_eyeshadowIconsClicked = true;

    }
    public void OnEyelineIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeEyeline(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_eyelineIconsClicked = true;
    }
    public void OnLipIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeLip(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_lipIconsClicked = true;
    }

    public void OnBlushIconsClick(Transform tf)
    {
        ((Lv6ViewController)m_dressupView).ChangeBlush(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_blushIconsClicked = true;
    }
    #endregion

    /// <summary>
    /// Runs when an icon bar closes. A tick and a completion check happen only if a choice was made
    /// in that bar, and they repeat each time that bar closes, because the flags stay true.
    /// </summary>
    protected override void OnHideSideBar2ndCallBack(Transform bar)
    {
        if (bar == m_Lv6EyeIcons)
        {
            if (m_eyeIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage1[1]);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv6EyebrowIcons)
        {
            if (m_eyebrowIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage1[2]);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv6EyeshadowIcons)
        {
            if (m_eyeshadowIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage1[3]);
                BaseSalonManager.Instance.CheckLevelFinish();

                // After eyeshadow, the last page 1 category handled here, the sidebar flips to
                // page 2 after 0.5 s.
                PerformKit.performWithDelay(() => { OnSidebarPageDown(); }, 0.5f);
            }
        }
        else if (bar == m_Lv6EyelineIcons)
        {
            if (m_eyelineIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage2[0]);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv6LipIcons)
        {
            if (m_lipIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage2[1]);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv6BlushIcons)
        {
            if (m_blushIconsClicked)
            {
                TickController.Instance.AddTo(m_sidebarToolsPage2[2]);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
    }

    /// <summary>
    /// Unlocks every icon in all six icon bars.
    /// </summary>
    public override void UnlockContents()
    {
        UnlockToolIcons(m_Lv6EyeIcons);
        UnlockToolIcons(m_Lv6EyebrowIcons);
        UnlockToolIcons(m_Lv6EyeshadowIcons);
        UnlockToolIcons(m_Lv6EyelineIcons);
        UnlockToolIcons(m_Lv6LipIcons);
        UnlockToolIcons(m_Lv6BlushIcons);
    }
}
