using System;
using System.Collections;
using UnityEngine;

// The publisher SDK's facade: network check, ads, store, more games. Every native call goes through the SDK
// scripts, which reach the device only on Android/iOS; elsewhere no ad shows, nothing is bought and the
// network is not available to the SDK.
public class PluginManager : MonoBehaviour
{
	private const int kBannerAd = 2720;
	private const int kInterstitialAd = 2721;
	private const int kRewardedAd = 2722;

	private static PluginManager m_instance;

	public static bool netAvailable;

	public AdsManagerScript adsPlugin = new AdsManagerScript();
	public InternalSDKScript internalSDk = new InternalSDKScript();
	public MoreGameScript moreGame = new MoreGameScript();
	public IapScript iapPlugin = new IapScript();
	public int showBannerSceneIdx;

	// an ad went away (closed, or never shown)
	public event Action<AdType> OnAdsRemoveHandler;

	// the store's answer to a purchase: the product id, and whether it was paid
	public event Action<string, bool> OnPurchaseHandler;

	public static PluginManager Instance
	{
		get
		{
			if (!m_instance)
			{
				GameObject go = new GameObject("PluginManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<PluginManager>();
				m_instance.adsPlugin.SetGameObjectName(go.name);
			}
			return m_instance;
		}
	}

	public bool IsAdRemovedByIAP
	{
		get { return PlayerPrefs.GetInt(UnlockManager.no_ads, 0) == 1 || PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1; }
	}

	public void AddNetworkCheckCallBack(Action<string> callBack)
	{
		callBack(netAvailable ? "online" : "offline");
	}

	public void ShowInterstitial()
	{
		if (IsAdRemovedByIAP || !adsPlugin.ShowAd(kInterstitialAd))
		{
			Debug.Log("interstitial: no ad shown");
			StartCoroutine(AdRemoved(AdType.AdTypeInterstitialAds));
		}
	}

	IEnumerator AdRemoved(AdType type)
	{
		yield return null;
		if (OnAdsRemoveHandler != null)
		{
			OnAdsRemoveHandler(type);
		}
	}

	public void ShowInterstitialRewardAd(Action<bool> callBack)
	{
		if (!adsPlugin.ShowAd(kRewardedAd))
		{
			internalSDk.popAlertDialog("No video is available right now. Please try again later.");
			callBack(false);
			return;
		}
		Action<AdType> watched = null;
		watched = delegate(AdType type) {
			OnAdsRemoveHandler -= watched;
			callBack(true);
		};
		OnAdsRemoveHandler += watched;
	}

	public void Purchase(string productId)
	{
		if (!iapPlugin.Purchase(productId))
		{
			OnPurchaseResult(productId, false);
		}
	}

	// called by the store when it answers
	public void OnPurchaseResult(string productId, bool paid)
	{
		if (OnPurchaseHandler != null)
		{
			OnPurchaseHandler(productId, paid);
		}
	}

	public void RemoveAllAds()
	{
		adsPlugin.RemoveAd(kBannerAd);
	}
}
