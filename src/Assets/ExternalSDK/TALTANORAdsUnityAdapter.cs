/*
 * Singleton that turns ad requests into JNI calls on the Java ads manager from AndroidHelper,
 * naming each Java method by one of the string fields. Ad type and position travel as plain ints,
 * and bool or int results come back through Call<T>.
 */
using UnityEngine;

public class TALTANORAdsUnityAdapter
{
    //  Singleton
    private static TALTANORAdsUnityAdapter _instance;

    //  Platform related
    private string _gameObjName;

    //  Method for Java
    private string _methodShowAd = "showAd";
    /// <summary>
    /// Each string must match a Java method name on the ads manager, and that method must take the
    /// int or string arguments passed below.
    /// </summary>
    private string _methodRemoveAd = "removeAd";
    private string _methodPosition = "setBannerPosition";
    private string _methodSetGameObjName = "setGameObjName";
    private string _methodGetBannerWidth = "getAdBannerWidth";
    private string _methodGetBannerHeight = "getAdBannerHeight";

    private TALTANORAdsUnityAdapter() { }

    public static TALTANORAdsUnityAdapter getInstance()
    {
        if (_instance == null) {
            _instance = new TALTANORAdsUnityAdapter();
        }
        return _instance;
    }

    public bool showAd (int adType)
    {
        return AndroidHelper.getAdsManagerAndroidObject().Call<bool>(_methodShowAd, adType);
    }

    public void removeAd (int adType)
    {
        AndroidHelper.getAdsManagerAndroidObject().Call(_methodRemoveAd, adType);
    }

    public void setPosition (int adType, int bannerPosition)
    {
        AndroidHelper.getAdsManagerAndroidObject().Call(_methodPosition, adType, bannerPosition);
    }

    public void setGameObjName(string name)
    {
        AndroidHelper.getAdsManagerAndroidObject().Call(_methodSetGameObjName, name);
    }

    public Vector2 getBannerSize(int adType)
    {
        // Width and height are two separate Java calls for the same ad type, packed into a
        // Vector2; for example 320 and 50 give (320, 50).
        int width = AndroidHelper.getAdsManagerAndroidObject().Call<int>(_methodGetBannerWidth, adType);
        int height = AndroidHelper.getAdsManagerAndroidObject().Call<int>(_methodGetBannerHeight, adType);

        return new Vector2(width, height);
    }
}
