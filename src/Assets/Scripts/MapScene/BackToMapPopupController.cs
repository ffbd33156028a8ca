/*
 * Popup for returning to the map. The confirm button raises OnClickRightAction, closes the popup
 * and loads the Map scene one second later. The other button raises OnClickErrorAction and only
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BackToMapPopupController : BasePopUp
{

    public static BackToMapPopupController Instance;

    [Space]
    public Image bg;
    [Space]
    public Image btnYes;
    [Space]
    public Image btnNo;

    public event System.Action OnClickRightAction;
    public event System.Action OnClickErrorAction;

    void Awake()
    {
        // Instance points at the most recently awakened popup.
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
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

    public void OnClickRight()
    {
        // An event with no subscribers is null, hence the checks before raising it.
        if (OnClickRightAction != null)
        {
            OnClickRightAction();
        }

        StartCoroutine(OnClickRightAnim());
        Close();
    }

    public void OnClickError()
    {
        if (OnClickErrorAction != null)
        {
            OnClickErrorAction();
        }

        Close();
    }

    IEnumerator OnClickRightAnim()
    {
        yield return new WaitForSeconds(1f);
        Loading.Create("Map", 0f);
    }
}
