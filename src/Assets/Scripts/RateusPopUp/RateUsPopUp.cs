/*
 * Shows a rate-us prompt on top of BasePopUp. OnStart fills the sprites from loadedSprite and
 * shows the first message with the Rate and Why buttons. Why swaps in the second message with a
 * scale-in and replaces Why with Not now. Rate records the choice, calls the SDK rate prompt,
 * closes and saves a PlayerPrefs flag. Not now closes and reports false to the close callback, and
 * every close resets the level-complete counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;

public class RateUsPopUp : BasePopUp {

    public Image bg;

    public Image btnRateus;

    public Image btnClose;

    public Image m_text;

    public Image m_text2;

    public event Action<bool> m_closeCallBack;

    protected override void OnStart()
    {
        base.OnStart();

        bg.sprite = loadedSprite["UI/Rateus/bg.png"];

        m_text.sprite = loadedSprite["UI/Rateus/rateus_txt1.png"];
        m_text2.sprite = loadedSprite["UI/Rateus/rateus_txt2.png"];
        // Starting layout: message 1 is visible and Not now is hidden, and OnClickWhy switches to
        // the other layout.
        TransformKit.findChild(container, "Text->1").gameObject.SetActive(true);
        TransformKit.findChild(container, "Text->2").gameObject.SetActive(false);

        TransformKit.findChild(container, "Btns->BtnRateus").gameObject.SetActive(true);
        TransformKit.findChild(container, "Btns->BtnWhy").gameObject.SetActive(true);
        TransformKit.findChild(container, "Btns->BtnNotnow").gameObject.SetActive(false);
    }
    protected override void OnShow()
    {
        base.OnShow();
    }

    public void OnClickRateUs()
    {
        // Clicks are ignored while the component is disabled.
        if (this.enabled)
        {
            UnlockManager.instance.SaveRateused();
            PluginManager.Instance.internalSDk.rateUs();
            Close();
            // PlayerPrefs.Save writes the flag to disk now rather than at application quit.
            PlayerPrefs.SetInt("RateUsClicked", 1);
            PlayerPrefs.Save();
        }
    }

    public void OnClickWhy()
    {
        TransformKit.findChild(container, "Text->1").gameObject.SetActive(false);

        Transform tf = TransformKit.findChild(container, "Text->2");
        // Scale starts at zero so that DOScale grows the message to full size over 0.25 s.
        tf.localScale = Vector3.zero;
        tf.gameObject.SetActive(true);
        tf.DOScale(Vector3.one, 0.25f);

        TransformKit.findChild(container, "Btns->BtnRateus").gameObject.SetActive(true);
        TransformKit.findChild(container, "Btns->BtnWhy").gameObject.SetActive(false);
        TransformKit.findChild(container, "Btns->BtnNotnow").gameObject.SetActive(true);
    }

    public void OnClickNotNow()
    {
        if (this.enabled)
        {
            // The listener is added before Close so it runs when the base close raises
            // onCloseEvent; the rate path closes without calling m_closeCallBack.
            onCloseEvent.AddListener(()=>{
                if (m_closeCallBack != null)
                {
                    m_closeCallBack(false);
                }
            });
            Close();
        }
    }

    public override void Close()
    {
        base.Close();
        // Runs after the base close on every path, including OnClickRateUs and OnClickNotNow.
        UnlockManager.instance.ResetLvCompleteCount();
    }

    public void SetCloseDelegate(Action<bool> callback)
    {
        // Assignment replaces any earlier subscribers instead of adding to them.
        m_closeCallBack = null;
        m_closeCallBack = callback;
    }

}
