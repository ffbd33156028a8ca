/*
 * On Android and iPhone players, show passes type unchanged to AndroidHelper's more-games object;
 * elsewhere it only logs.
 */
using UnityEngine;

/*
 *  The publisher SDK's more-games page
 *
 */
public class MoreGameScript
{
    public void show(int type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AndroidHelper.getMoregamesManagerAndroidObject().Call("show", type);
            return;
        }
        Debug.Log("more games: no more-games page on this platform");
    }
}
