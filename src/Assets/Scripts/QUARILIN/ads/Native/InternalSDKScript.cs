/*
 * Each call is passed by method name to the object from AndroidHelper.getInternalAndroidObject on
 * iOS or Android. On every other platform, including the editor and desktop builds, it only writes
 * a log line, so no review page or dialog appears.
 */
using UnityEngine;

/*
 *  The publisher SDK's internal interface: store review and alert dialogs
 *
 */
public class InternalSDKScript
{
    public void rateUs()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AndroidHelper.getInternalAndroidObject().Call("rateUs");
            return;
        }
        Debug.Log("rate us: no store review to open on this platform");
    }

    public void popAlertDialog(string message)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AndroidHelper.getInternalAndroidObject().Call("popAlertDialog", message);
            return;
        }
        Debug.Log("alert: " + message);
    }
}
