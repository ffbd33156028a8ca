using UnityEngine;

// The level HUD's "leave this page?" popup: the left button leaves (its callback), the right one stays; both close it.
public class LeavePagePopupController : BasePopUp
{
    public System.Action leftClickCallBack;

    public void SetLeftClickCallback(System.Action callback)
    {
        this.leftClickCallBack = callback;
    }

    public void OnItemClick(int index)
    {
        if (index == 0)
        {
            if (this.leftClickCallBack != null)
            {
                this.leftClickCallBack.Invoke();
            }
        }

        Close();
    }
}
