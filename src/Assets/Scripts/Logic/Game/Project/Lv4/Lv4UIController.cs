/*
 * Drives the level-4 tool sidebar and a secondary icon bar. On init every tool is greyed out and
 * made unusable, and ActiveTools later re-enables them one index at a time. ShowLazhiIcons opens
 * the secondary bar and plays its voice line only on the first call. When that bar is hidden after
 * one of its icons was clicked, the view's callback is run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lv4UIController : BaseSpaUI
{
    public RectTransform m_lv4LazhiIcons;

    public Transform m_towelTool;
    public Transform m_tuomaoTool;
    public Transform m_lazhiTool;
    public Transform m_yaogaoTool;

    /// <summary>
    /// Set by OnLazhiIconsClick and not reset here, so once set every later hide of the icon bar
    /// runs the view callback.
    /// </summary>
    bool m_lazhiIconsClicked = false;

    /// <summary>
    /// Makes the voice line in ShowLazhiIcons play only on the first call.
    /// </summary>
    bool m_showlazhiIconsOnce;

    public override void OnInit()
    {
        base.OnInit();

        ActiveTools(false);
    }

    /// <summary>
    /// Blocks input for 1 s, then opens the tool sidebar and removes the block in the same
    /// callback.
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();

        BlockLayer.Show("BlockLayer2");

        PerformKit.performWithDelay(() => 
        {
            ShowToolSideBar();

            BlockLayer.Remove(0);
        }, 1.0f);
    }

    public void ShowLazhiIcons()
    {
        ShowSideBar2nd(m_lv4LazhiIcons);    

        if(!m_showlazhiIconsOnce)
        {
            m_showlazhiIconsOnce = true;
            GameAudio.Instance.PlayVO(34);
        }
    }

    public void OnLazhiIconsClick()
    {
        m_lazhiIconsClicked = true;
    }

    /// <summary>
    /// Runs the view callback only for the icon bar and only after an icon was clicked; other bars
    /// and plain closes do nothing.
    /// </summary>
    protected override void OnHideSideBar2ndCallBack(Transform bar)
    {
        if(bar == m_lv4LazhiIcons && m_lazhiIconsClicked )
        {
            Lv4ViewController view = m_spaView as Lv4ViewController;
            view.OnLazhiIconClickCloseCallBack();
        }
    }

    public override void UnlockContents()
    {
        UnlockToolIcons(m_lv4LazhiIcons);
    }

    /// <summary>
    /// With active true, enables only the tool for the given index (2 towel, 3 tuomao, 4 lazhi, 5
    /// yaogao) and sets its full colour; other indexes change nothing. With false, all four are
    /// disabled and greyed.
    /// </summary>
    public void ActiveTools(bool active, int index=0)
    {
        if (active)
        {
            if (index == 2)
            {
                m_towelTool.GetComponent<UGUIDrag>().enabled = true;
                m_towelTool.Find("Target").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            if (index == 3)
            {
                m_tuomaoTool.GetComponent<UITouchScale>().enabled = true;
                m_tuomaoTool.Find("Target").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            if (index == 4)
            {
                m_lazhiTool.GetComponent<UITouchScale>().enabled = true;
                m_lazhiTool.Find("Target").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            if (index == 5)
            {
                m_yaogaoTool.GetComponent<UGUIDrag>().enabled = true;
                m_yaogaoTool.Find("Target").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

        }
        else
        {
            // Towel and yaogao are switched through UGUIDrag, tuomao and lazhi through
            // UITouchScale, matching how each is used.
            m_towelTool.GetComponent<UGUIDrag>().enabled = false;
            m_towelTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);

            m_tuomaoTool.GetComponent<UITouchScale>().enabled = false;
            m_tuomaoTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);

            m_lazhiTool.GetComponent<UITouchScale>().enabled = false;
            m_lazhiTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);

            m_yaogaoTool.GetComponent<UGUIDrag>().enabled = false;
            m_yaogaoTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1);
        }
    }
}
