/*
 * A two-button popup on BasePopUp that shows a preloaded text sprite. After preloading, a click
 * runs the callback set for the chosen side and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignResetPopupController : BasePopUp
{
    public static DesignResetPopupController Instance;
    
    public System.Action leftClickCallBack;
    public System.Action rightClickCallBack;

    public Image m_text;



	void Awake ()
    {
        Instance = this;
	}
	

    protected override void OnStart()
    {
        base.OnStart();
        // The key must match a preLoadTextures path exactly, or the dictionary indexer throws.
        m_text.sprite = loadedSprite["UI/Clear/clear_text.png"];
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
    /// skipped, and Close runs in both cases.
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
