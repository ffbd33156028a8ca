/*
 * Resolves Java-side objects through Unity's JNI bridge and keeps them in static fields, so each
 * lookup happens once per process. The current Unity activity comes from
 * UnityPlayer.currentActivity. Six manager objects come from the static field "instance" of the
 * Java classes named in the string fields. Each getter checks its cache, builds an
 * AndroidJavaClass on a miss, reads the field and stores the result. TALTANORAdsUnityAdapter
 * reaches the ads manager this way.
 */
using UnityEngine;

public class AndroidHelper
{
	/// <summary>
	/// Single shared helper handed out by getInstance; only the activity cache lives on it, while
	/// the manager caches are static.
	/// </summary>
	private static AndroidHelper _instance;
	private AndroidJavaObject _androidJavaObj;
    private static AndroidJavaObject _internalJavaObj;
    private static AndroidJavaObject _adsManagerJavaObj;
    private static AndroidJavaObject _analyticsManagerJavaObj;
    private static AndroidJavaObject _permissonManagerJavaObj;
    private static AndroidJavaObject _moregameManagerJavaObj;
    private static AndroidJavaObject _iapManagerJavaObj;

    /// <summary>
    /// Fully qualified Java class names with dots; each must match a class in the Android build,
    /// and that class must expose a static field named instance.
    /// </summary>
    private static string _internalPkgName = "com.common.android.InternalInterfaceManager";
    private static string _adsManagerPkgName = "com.common.android.ads.AdsManager";
    private static string _analyticsManagerPkgName = "com.common.android.analyticscenter.AnalyticsManager";
    private static string _permissionMangerPkgName = "com.common.android.permission.PermissionHelper";
    private static string _moregameMangerPkgName = "com.common.android.moregame.MoreGames";
    private static string _iapMangerPkgName = "com.common.android.iap.SSCIAPHelper";

    private AndroidHelper () {}

	public static AndroidHelper getInstance ()
	{
		if (_instance == null) {
			_instance = new AndroidHelper();
		}
		return _instance;
	}

	public AndroidJavaObject getAndroidJavaObject ()
	{
		// Read once from the activity field and then reused, so later calls keep returning the
		// first activity obtained.
		if (_androidJavaObj == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            _androidJavaObj = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		return _androidJavaObj;
	}

    /// <summary>
    /// Unlike getAndroidJavaObject, this reads currentActivity again on every call and stores
    /// nothing; the local variable only shares the instance field's name.
    /// </summary>
    public static AndroidJavaObject getObj()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject _androidJavaObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return _androidJavaObj;
    }

    //Get pkg and manage internal class
    public static AndroidJavaObject getInternalAndroidObject()
    {
        // On the first call the cache is null, so the Java class is bound and its instance field
        // read; every later call skips JNI and returns the stored reference. The five manager
        // getters below follow the same pattern with their own field and class name.
        if (_internalJavaObj == null)
        {
            AndroidJavaClass internalClass = new AndroidJavaClass(_internalPkgName);
            _internalJavaObj = internalClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _internalJavaObj;
    }

    public static AndroidJavaObject getAdsManagerAndroidObject()
    {
        if (_adsManagerJavaObj == null)
        {
            AndroidJavaClass adsManagerClass = new AndroidJavaClass(_adsManagerPkgName);
            _adsManagerJavaObj = adsManagerClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _adsManagerJavaObj;
    }

    public static AndroidJavaObject getAnalyticsManagerAndroidObject()
    {
        if (_analyticsManagerJavaObj == null)
        {
            AndroidJavaClass analyticsManagerClass = new AndroidJavaClass(_analyticsManagerPkgName);
            _analyticsManagerJavaObj = analyticsManagerClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _analyticsManagerJavaObj;
    }

    public static AndroidJavaObject getPermissionManagerAndroidObject()
    {
        if (_permissonManagerJavaObj == null)
        {
            AndroidJavaClass permissionManagerClass = new AndroidJavaClass(_permissionMangerPkgName);
            _permissonManagerJavaObj = permissionManagerClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _permissonManagerJavaObj;
    }

    public static AndroidJavaObject getMoregamesManagerAndroidObject()
    {
        if (_moregameManagerJavaObj == null)
        {
            AndroidJavaClass moregameManagerClass = new AndroidJavaClass(_moregameMangerPkgName);
            _moregameManagerJavaObj = moregameManagerClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _moregameManagerJavaObj;
    }

    public static AndroidJavaObject getIapManagerAndroidObject()
    {
        if (_iapManagerJavaObj == null)
        {
            AndroidJavaClass iapManagerClass = new AndroidJavaClass(_iapMangerPkgName);
            _iapManagerJavaObj = iapManagerClass.GetStatic<AndroidJavaObject>("instance");
        }
        return _iapManagerJavaObj;
    }
}
