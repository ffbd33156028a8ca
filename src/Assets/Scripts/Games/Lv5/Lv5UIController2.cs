using DG.Tweening;
using UnityEngine;

public class Lv5UIController2 : BaseNailUI
{
    public RectTransform m_lv5NailIcons;

    bool m_zhijiajianToolCallOnce;
    bool m_zhijiajianIconsClicked;

    public override void OnStart()
    {
        base.OnStart();
        // No BlockLayer here. The manager removes its own right after this call, so input is open
        // during the 1 s delay.
        PerformKit.performWithDelay(delegate ()
        {
            ShowToolSideBar(true);
        }, 1f);
    }

    public void OnZhijiajianToolTouch()
    {
        ShowSideBar2nd(m_lv5NailIcons);
        if (!m_zhijiajianToolCallOnce)
        {
            m_zhijiajianToolCallOnce = true;
            GameAudio.Instance.PlayVO(39);
        }
    }

    public void OnZhijiajianToolIconClick(Transform icon)
    {
        m_zhijiajianIconsClicked = true;
    }

    public override void UnlockContents()
    {
        UnlockToolIcons(m_lv5NailIcons);
    }

    protected override void OnHideSideBar2ndCallBack(Transform bar)
    {
        // The callback only fires once any icon has been clicked, and from then on on every close.
        if (bar == m_lv5NailIcons && m_zhijiajianIconsClicked)
        {
            Lv5ViewController2 vc = m_nailView as Lv5ViewController2;
            vc.OnZhijiajianIconClickCloseCallBack();
        }
    }
}
