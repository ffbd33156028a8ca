/*
 * A two-button confirmation popup on BasePopUp: after preloading it shows its background sprite,
 * runs the callback set for the pressed button and then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopUpController : BasePopUp
{
    /// <summary>
    /// Assigned in each Awake, so it refers to the most recently created instance.
    /// </summary>
    public static ConfirmPopUpController Instance;
    
    public System.Action leftClickCallBack;
    public System.Action rightClickCallBack;

    public Image bg;
    public Image btnRateus;
    public Image btnClose;

	void Awake ()
    {
        Instance = this;
	}
	

    protected override void OnStart()
    {
        base.OnStart();
        // The key must match a preLoadTextures path exactly, or the dictionary indexer throws.
        bg.sprite = loadedSprite["UI/Rateus/bg.png"];
    }
    protected override void OnShow()
    {
        base.OnShow();
    }


    public void SetLeftClickCallback(System.Action callback)
    {
        this.leftClickCallBack = callback;
    }

    public void SetRightClickCallback(System.Action callback)
    {
        this.rightClickCallBack = callback;
    }

    /// <summary>
    /// Index 0 runs the left callback and any other index runs the right one; an unset callback is
    /// skipped, and the popup closes either way.
    /// </summary>
    public void OnItemClick(int index)
    {
        if(index == 0)
        {
            if(this.leftClickCallBack != null)
            {
                this.leftClickCallBack.Invoke();
            }
        }
        else
        {
            if(this.rightClickCallBack != null)
            {
                this.rightClickCallBack.Invoke();
            }
        }

        Close();
    }
}
