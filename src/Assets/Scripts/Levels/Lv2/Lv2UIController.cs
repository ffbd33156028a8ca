/*
 * Level 2 UI layer. At init every tool is dimmed to grey and made unusable, and one second after
 * start the tool side bar appears while a block layer stops input. ActiveTools(true) unlocks only
 * the dryer. ActiveTools2(true) unlocks hair style, headwear and braid. The two icon panels
 * forward the clicked icon's number to Lv2ViewController, and when a panel closes the view is told
 * to tick that tool only if an icon in it was clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lv2UIController : BaseSpaUI {

    public RectTransform m_Lv2HairIcons;
    public RectTransform m_Lv2HeadwearIcons;

    public Transform m_dryerTool;
    public Transform m_hairStyleTool;
    public Transform m_headwearTool;
    public Transform m_braidTool;

    /// <summary>
    /// Never reset, so once an icon has been picked, every later close of that panel ticks the tool
    /// again through the view callback.
    /// </summary>
    private bool m_hairIconsClicked = false;
    private bool m_headwearIconsClicked = false;

    override public void OnInit()
    {
        base.OnInit();
        ActiveTools(false);
    }

    override public void OnStart()
    {
        base.OnStart();
        // Blocks input for the one second before the tool side bar appears.
        BlockLayer.Show("BlockLayer2");
        PerformKit.performWithDelay(() =>
        {
            ShowToolSideBar(true);
            BlockLayer.Remove();
        }, 1.0f);
    }

    public void ShowHairIcons()
    {
        ShowSideBar2nd(m_Lv2HairIcons);
    }

    public void OnHairIconsClick(Transform icon)
    {
        m_hairIconsClicked = true;
        // Icon names must be integers; the parsed number is the hair style index used in sprite
        // paths.
        int index = int.Parse(icon.name);
        Lv2ViewController spaView = m_spaView as Lv2ViewController;
        spaView.OnHairStyleIconClick(index);
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);
    }

    public void ShowHeadwearIcons()
    {
        ShowSideBar2nd(m_Lv2HeadwearIcons);
    }

    public void OnHeadwwearIconsClick(Transform icon)
    {
        m_headwearIconsClicked = true;
        int index = int.Parse(icon.name);
        Lv2ViewController spaView = m_spaView as Lv2ViewController;
        spaView.OnHeadwearIconClick(index);
        GameAudio.Instance.PlayRandomSound();
        ShowSideBar2ndCloseOK(true);
    }

    /// <summary>
    /// Compares the closing bar with each panel to decide which view callback, if any, to run.
    /// </summary>
    override protected void OnHideSideBar2ndCallBack(Transform bar)
    {
        if (bar == m_Lv2HairIcons)
        {
            if (m_hairIconsClicked)
            {
                Lv2ViewController spaView = m_spaView as Lv2ViewController;
                spaView.OnHairStyleIconClickCloseCallBack();
            }
        }
        else if (bar == m_Lv2HeadwearIcons)
        {
            if (m_headwearIconsClicked)
            {
                Lv2ViewController spaView = m_spaView as Lv2ViewController;
                spaView.OnHeadwearIconClickCloseCallBack();
            }
        }
    }

    public override void UnlockContents()
    {
        UnlockToolIcons(m_Lv2HairIcons);
        UnlockToolIcons(m_Lv2HeadwearIcons);
    }

    /// <summary>
    /// Passing true only unlocks the dryer; the other three tools stay grey until
    /// ActiveTools2(true) is called.
    /// </summary>
    public void ActiveTools(bool active)
    {
        if(active)
        {
            m_dryerTool.GetComponent<UGUIDrag>().enabled = true;
            m_dryerTool.Find("Target").GetComponent<Image>().color = new Color(1f, 1, 1, 1);
        }
        else
        {
            m_dryerTool.GetComponent<UGUIDrag>().enabled = false;
            // The dim grey tint marks a tool as unavailable, and white restores it; hair style
            // colours its "Target" child while headwear and braid colour an "Image" child, so
            // those child names must exist.
            m_dryerTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);
            m_hairStyleTool.GetComponent<UITouchScale>().enabled = false;
            m_hairStyleTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);
            m_headwearTool.GetComponent<UITouchScale>().enabled = false;
            m_headwearTool.Find("Image").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);
            m_braidTool.GetComponent<UITouchScale>().enabled = false;
            m_braidTool.Find("Image").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);
        }
    }

    /// <summary>
    /// Passing false does nothing, so this method can only unlock tools.
    /// </summary>
    public void ActiveTools2(bool active)
    {
        if (active)
        {
            m_hairStyleTool.GetComponent<UITouchScale>().enabled = true;
            m_hairStyleTool.Find("Target").GetComponent<Image>().color = new Color(1f, 1, 1, 1);
            m_headwearTool.GetComponent<UITouchScale>().enabled = true;
            m_headwearTool.Find("Image").GetComponent<Image>().color = new Color(1f, 1, 1, 1);
            m_braidTool.GetComponent<UITouchScale>().enabled = true;
            m_braidTool.Find("Image").GetComponent<Image>().color = new Color(1f, 1, 1, 1);
        }
    }
}
