/*
 * Drives the dress-up side bars for top, bottom, dress and shoes, and forwards the Naixi tool to
 * the view. A tool click opens the matching icon bar through ShowSideBar2nd and plays that tool's
 * voice line once. An icon click passes the parsed index to Lv7ViewController through
 * m_dressupView, plays a sound, shows the bar's close/OK control and marks that category as
 * chosen. When a bar is hidden, the base callback ticks the matching tool and asks the salon
 * manager to check level completion, but only for categories that have been chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Lv7UIController : BaseDressupUI
{
    public RectTransform m_Lv7TopIcons;
    public RectTransform m_Lv7BottomIcons;
    public RectTransform m_Lv7DressIcons;
    public RectTransform m_Lv7shoeIcons;
    public Transform m_numTF;

    public Transform m_tool1;
    public Transform m_tool2;
    public Transform m_tool3;
    public Transform m_tool4;
    public Transform m_tool5;
    
    /// <summary>
    /// One-shot flags that are never reset, so each category's voice line plays at most once per
    /// controller instance.
    /// </summary>
    private bool m_onTopToolPlayedVoice = false;
    private bool m_onBottomToolPlayedVoice = false;
    private bool m_onDressToolPlayedVoice = false;
    private bool m_onShoesToolPlayedVoice = false;

    /// <summary>
    /// Once set, these stay true, so closing the same bar again later ticks the tool and calls
    /// CheckLevelFinish again.
    /// </summary>
    private bool m_topIconsClicked;
    private bool m_bottomIconsClicked;
    private bool m_dressIconsClicked;
    private bool m_shoeIconsClicked;

    public override void OnStart()
    {
        base.OnStart();
        // Input stays blocked for the 1 s before the tool side bar appears; the block is removed
        // in the same delayed callback.
        BlockLayer.Show("BlockLayer2");
        PerformKit.performWithDelay(delegate ()
        {
            ShowToolSideBar(true);
            BlockLayer.Remove(0f);
        }, 1f);
    }

    public void OnTopToolClick(Transform tf)
    {
        ShowSideBar2nd(m_Lv7TopIcons);
        if (!m_onTopToolPlayedVoice)
        {
            m_onTopToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(54);
        }
    }

    public void OnBottomToolClick(Transform tf)
    {
        ShowSideBar2nd(m_Lv7BottomIcons);
        if (!m_onBottomToolPlayedVoice)
        {
            m_onBottomToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(55);
        }
    }

    public void OnDressToolClick(Transform tf)
    {
        ShowSideBar2nd(m_Lv7DressIcons);
        if (!m_onDressToolPlayedVoice)
        {
            m_onDressToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(56);
        }
    }

    public void OnShoesToolClick(Transform tf)
    {
        ShowSideBar2nd(m_Lv7shoeIcons);
        if (!m_onShoesToolPlayedVoice)
        {
            m_onShoesToolPlayedVoice = true;
            GameAudio.Instance.PlayVO(57);
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException if m_dressupView holds anything other than a
    /// Lv7ViewController; the same applies to every icon handler below.
    /// </summary>
    public void OnNaixiToolClick(Transform tf)
    {
        ((Lv7ViewController)m_dressupView).OnNaixiToolClick(tf);
    }

    /// <summary>
    /// The icon's GameObject name must parse as an integer. It is passed on unchanged, and
    /// ChangeTop treats 0 as a reset.
    /// </summary>
    public void OnTopIconsClick(Transform tf)
    {
        ((Lv7ViewController)m_dressupView).ChangeTop(int.Parse(tf.name));

        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_topIconsClicked = true;
    }

    public void OnBottomIconsClick(Transform tf)
    {
        ((Lv7ViewController)m_dressupView).ChangeBottom(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_bottomIconsClicked = true;

    }

    public void OnDressIconsClick(Transform tf)
    {
        ((Lv7ViewController)m_dressupView).ChangeDress(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_dressIconsClicked = true;
    }

    public void OnShoeIconsClick(Transform tf)
    {
        ((Lv7ViewController)m_dressupView).ChangeShoe(int.Parse(tf.name));
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);

        m_shoeIconsClicked = true;
    }

    /// <summary>
    /// Bars are matched by reference, so a bar that is none of the four does nothing.
    /// </summary>
    protected override void OnHideSideBar2ndCallBack(Transform bar)
    {
        if (bar == m_Lv7TopIcons)
        {
            if (m_topIconsClicked)
            {
                TickController.Instance.AddTo(m_tool1);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv7BottomIcons)
        {
            if (m_bottomIconsClicked)
            {
                TickController.Instance.AddTo(m_tool2);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv7DressIcons)
        {
            if (m_dressIconsClicked)
            {
                TickController.Instance.AddTo(m_tool3);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
        else if (bar == m_Lv7shoeIcons)
        {
            if (m_shoeIconsClicked)
            {
                TickController.Instance.AddTo(m_tool4);
                BaseSalonManager.Instance.CheckLevelFinish();
            }
        }
    }

    /// <summary>
    /// Unlocks the contents of all four icon bars through the base helper.
    /// </summary>
    public override void UnlockContents()
    {
        UnlockToolIcons(m_Lv7TopIcons);
        UnlockToolIcons(m_Lv7BottomIcons);
        UnlockToolIcons(m_Lv7DressIcons);
        UnlockToolIcons(m_Lv7shoeIcons);
    }
}
