/*
 * Shows a two-button confirmation popup on top of BasePopUp. It sets its background from
 * loadedSprite on start and exposes Instance from Awake. Each button invokes its own UnityEvent
 * and then closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class ResetPopupController : BasePopUp {

    [Space]
    public Image bg;

    public static ResetPopupController Instance;

    private void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        bg.sprite = loadedSprite["UI/Reset/bg.png"];
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.3f);
    }

    public UnityEngine.Events.UnityEvent OnClickRightEvent;
    public UnityEngine.Events.UnityEvent OnClickErrorEvent;
    public void OnClickRight()
    {
        // The event is invoked before Close, so listeners run while the popup is still open.
        OnClickRightEvent.Invoke();
        Close();
    }

    public void OnClickError()
    {
        OnClickErrorEvent.Invoke();
        Close();
    }
}
