using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class Lv5UIController : BaseNailUI
{
    public RectTransform m_lv5NailIcons;
    public RectTransform m_nextBtn;

    bool m_zhijiajianToolCallOnce;
    bool m_zhijiajianIconsClicked;

    public override void OnStart()
    {
        base.OnStart();

        // Input stays blocked until the side bar appears 1 s later.
        BlockLayer.Show("BlockLayer2");
        // The button stays hidden until LevelFinishNeedTickCallBack_Hand shows it.
        m_nextBtn.gameObject.SetActive(false);
        PerformKit.performWithDelay(delegate ()
        {
            ShowToolSideBar(true);
            BlockLayer.Remove();
        }, 1f);
    }

    public void OnZhijiajianToolTouch()
    {
        ShowSideBar2nd(m_lv5NailIcons);
        if (!m_zhijiajianToolCallOnce)
        {
            m_zhijiajianToolCallOnce = true;
            // The voice line plays only on the first touch per instance.
            GameAudio.Instance.PlayVO(39);
        }
    }

    public void OnZhijiajianToolIconClick(Transform icon)
    {
        // Nothing resets this flag. After the first click, every close of this bar runs the view
        // callback.
        m_zhijiajianIconsClicked = true;
    }

    public void ShowNextBtn()
    {
        m_nextBtn.gameObject.SetActive(true);
    }

    public void OnNextBntClick()
    {
        ((Lv5Manager)BaseSalonManager.Instance).SwitchFootView();
    }

    public override void UnlockContents()
    {
        UnlockToolIcons(m_lv5NailIcons);
    }

    protected override void OnHideSideBar2ndCallBack(Transform bar)
    {
        if (bar == m_lv5NailIcons && m_zhijiajianIconsClicked)
        {
            Lv5ViewController vc = m_nailView as Lv5ViewController;
            vc.OnZhijiajianIconClickCloseCallBack();
        }
    }

}
