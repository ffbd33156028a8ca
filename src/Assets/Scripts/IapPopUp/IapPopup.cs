/*
 * A shop popup whose buttons each buy a product through PluginManager. The purchase result is
 * heard from Awake to OnDestroy: it stores the bought product as 1 in PlayerPrefs, sends the
 * unlock events that pages listen for, and closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The shop: the full version, the product of its shop type, no ads, and a video where a caller offers one.
public class IapPopup : BasePopUp
{
	public enum IapShopType
	{
		Full_Decora,
		Full_Level
	}

	public static IapPopup Instance;

	public IapShopType shopType = IapShopType.Full_Level;
	public UnityEvent onCloseImmediatelyEvent = new UnityEvent();

	public Image bg;
	public GameObject m_btnVideo;

	private Action m_videoUnlockCallback;
	private PluginManager m_plugin;

	void Awake()
	{
		Instance = this;
		m_plugin = PluginManager.Instance;
		m_plugin.OnPurchaseHandler += OnPurchased;
	}

	public void SetVideoUnlockCallback(string id, Action callback)
	{
		m_videoUnlockCallback = callback;
	}

	protected override void OnStart()
	{
		base.OnStart();
		// The background must be among the preloaded sprites under this key.
		bg.sprite = loadedSprite["UI/Shop/bg.png"];
		// The video button shows only when SetVideoUnlockCallback was called before the popup
		// started.
		m_btnVideo.SetActive(m_videoUnlockCallback != null);
	}

	public void OnClickFull()
	{
		GameAudio.Instance.PlayCommonButton();
		PluginManager.Instance.Purchase(UnlockManager.full_version);
	}

	public void OnClickProduct()
	{
		GameAudio.Instance.PlayCommonButton();
		PluginManager.Instance.Purchase(shopType == IapShopType.Full_Decora ? UnlockManager.all_content : UnlockManager.all_level);
	}

	public void OnClickNoAds()
	{
		GameAudio.Instance.PlayCommonButton();
		PluginManager.Instance.Purchase(UnlockManager.no_ads);
	}

	public void OnClickVideo()
	{
		GameAudio.Instance.PlayCommonButton();
		// The callback runs and the popup closes only when the ad reports success.
		PluginManager.Instance.ShowInterstitialRewardAd(delegate(bool suc) {
			if (suc)
			{
				m_videoUnlockCallback();
				Close();
			}
		});
	}

	void OnPurchased(string productId, bool paid)
	{
		if (!paid)
		{
			return;
		}
		PlayerPrefs.SetInt(productId, 1);
		PlayerPrefs.Save();
		// The full version sends both events, all content or all levels sends one each, and no ads
		// sends neither.
		if (productId == UnlockManager.full_version || productId == UnlockManager.all_content)
		{
			Messenger.DispatchEvent("event_unlock_content");
		}
		if (productId == UnlockManager.full_version || productId == UnlockManager.all_level)
		{
			Messenger.DispatchEvent("event_unlock_level");
		}
		if (PluginManager.Instance.IsAdRemovedByIAP)
		{
			PluginManager.Instance.RemoveAllAds();
		}
		Close();
	}

	public override void Close()
	{
		// Listeners hear this before the base close runs.
		onCloseImmediatelyEvent.Invoke();
		base.Close();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_plugin)
		{
			m_plugin.OnPurchaseHandler -= OnPurchased;
		}
	}
}
