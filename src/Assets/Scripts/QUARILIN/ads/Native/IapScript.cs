using UnityEngine;

/*
 *  The publisher SDK's store: asks it for a product; the store answers through PluginManager.OnPurchaseResult
 *
 */
public class IapScript
{
    // false when there is no store to ask
    public bool Purchase(string productId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AndroidHelper.getIapManagerAndroidObject().Call("purchase", productId);
            return true;
        }
        Debug.Log("store: no store on this platform, " + productId + " is not paid");
        return false;
    }
}
