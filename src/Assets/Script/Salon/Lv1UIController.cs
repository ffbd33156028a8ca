/*
 * Level 1 tool bar: its four tools start greyed and disabled, and the side bar appears after a
 * delay once the level starts. ActiveTools switches tools on one at a time by index. The drag
 * tools (eyebrow, ance) are switched through UGUIDrag and their "Target" child image. The
 * touch-scale tools (mask, eye mask) are switched through UITouchScale and their "Image" child
 * image. The eye mask icon panel opens as a second side bar and is also what UnlockContents
 * unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lv1UIController : BaseSpaUI
{
    public RectTransform m_Lv1EyemaskIcons;

    public Transform m_eyebrowTool;
    public Transform m_anceTool;
    public Transform m_maskTool;
    public Transform m_eyeMaskTool;

    public override void OnInit()
    {
        base.OnInit();
        ActiveTools(false);
    }

    public override void OnStart()
    {
        base.OnStart();
        // Shows the tool side bar after a delay of 1.
        PerformKit.performWithDelay(delegate
        {
            ShowToolSideBar(true);
        }, 1);
    }

    public void ShowEyemaskIcons()
    {
        ShowSideBar2nd(m_Lv1EyemaskIcons);
    }

    public override void UnlockContents()
    {
        UnlockTools(m_Lv1EyemaskIcons);
    }

    /// <summary>
    /// When active is true, only the tool matching index 2 to 5 is enabled and tinted white, and
    /// any other index changes nothing. When active is false, all four are disabled and tinted grey
    /// (0.47 on each channel), whatever the index.
    /// </summary>
    public void ActiveTools(bool active, int index = 0) {
        if (active) {
            if (index == 2) {
                m_eyebrowTool.GetComponent<UGUIDrag> ().enabled = true;
                m_eyebrowTool.Find ("Target").GetComponent<Image> ().color = new Color (1, 1, 1, 1);

            } if (index == 3) {
                m_anceTool.GetComponent<UGUIDrag> ().enabled = true;
                m_anceTool.Find ("Target").GetComponent<Image> ().color = new Color (1, 1, 1, 1);

            } if (index == 4) {
                m_maskTool.GetComponent<UITouchScale> ().enabled = true;
                m_maskTool.Find ("Image").GetComponent<Image> ().color = new Color (1, 1, 1, 1);
            } if (index == 5) {
                m_eyeMaskTool.GetComponent<UITouchScale> ().enabled = true;
                m_eyeMaskTool.Find ("Image").GetComponent<Image> ().color = new Color (1, 1, 1, 1);
            }
        } else {
            m_eyebrowTool.GetComponent<UGUIDrag>().enabled = false;
            m_eyebrowTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1f);

            m_anceTool.GetComponent<UGUIDrag>().enabled = false;
            m_anceTool.Find("Target").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1f);

            m_maskTool.GetComponent<UITouchScale>().enabled = false;
            m_maskTool.Find("Image").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1f);

            m_eyeMaskTool.GetComponent<UITouchScale>().enabled = false;
            m_eyeMaskTool.Find("Image").GetComponent<Image>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f, 1f);
        }
    }
}
