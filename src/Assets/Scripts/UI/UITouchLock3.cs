/*
 * Turns a UI object into a button that can be locked behind an in-app purchase or a rewarded
 * video, with the unlock state held in UnlockManager under this object's id. Start and
 * ReloadLockState ask UnlockManager whether the object is unlocked and call SetLocked if not.
 * While the lock image is shown, a click opens a popup instead of onTouchClick. Unlocking through
 * OnUnlock or Unlock saves the state, removes the lock image and lets clicks through again.
 */
using DG.Tweening;

[UnityEngine.DisallowMultipleComponent]
public class UITouchLock3 : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler
{
	public enum LockType
	{
		None,
		Iap,
		Video
	}

	/// <summary>
	/// Defaults to this object's own transform in Start when it is not assigned.
	/// </summary>
	private UnityEngine.Transform target;

	public UnityEngine.Events.UnityEvent onTouchDown;

	public UnityEngine.Events.UnityEvent onTouchClick;

	/// <summary>
	/// The key UnlockManager saves the unlock under; when empty, Start sets it to "tool_" plus the
	/// GameObject name, so two unnamed locks on same-named objects share one state.
	/// </summary>
	public string id;

	/// <summary>
	/// When set, the lock image is parented to this object's parent instead of to the object
	/// itself.
	/// </summary>
	public string groupId;

	public LockType lockType;

	[UnityEngine.Header("Unlock Settting")]
	public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;

	public UnityEngine.Sprite iapUnlockSprite;

	public UnityEngine.Sprite adUnlockSprite;

	public UnityEngine.Material unlockMat;

	public UnityEngine.Vector2 lockImgPos;

	public float lockImgScale = 1f;

	protected UnityEngine.UI.Image m_lockImg;

	private bool m_touchEnable = true;

	private string m_Alert = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";

	public UnityEngine.UI.Image lockImg
	{
		get
		{
			return this.m_lockImg;
		}
		set
		{
			this.m_lockImg = value;
		}
	}

	private void Start()
	{
		if (string.IsNullOrEmpty(this.id))
		{
			this.id = "tool_" + base.gameObject.name;
		}
		if (!this.target)
		{
			this.target = base.transform;
		}
		if (this.lockType != LockType.None && !UnlockManager.instance.GetTouchUnlock3Status(this))
		{
			this.SetLocked();
		}
	}

	/// <summary>
	/// Clears the lock first, so calling this after the saved state changes leaves the object
	/// matching it whichever way it changed.
	/// </summary>
	public void ReloadLockState()
	{
		this.SetUnlocked();
		if (this.lockType != LockType.None && !UnlockManager.instance.GetTouchUnlock3Status(this))
		{
			this.SetLocked();
		}
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// A lock image only exists when adUnlockSprite is set. Without one, a locked object has no
		// image and m_touchEnable is false, so its clicks do nothing at all.
		if (this.m_lockImg != null && this.lockType != LockType.None)
		{
			// The image's sprite was picked by lockType in SetLocked, so the sprite check confirms
			// which popup fits this lock.
			if (this.lockType == LockType.Video && this.m_lockImg.sprite == this.adUnlockSprite)
			{
				this.ShowVideoAlert();
			}
			else if (this.lockType == LockType.Iap && this.m_lockImg.sprite == this.iapUnlockSprite)
			{
				this.ShowIapPopup();
			}
		}
		else if (this.CheckEnable())
		{
			this.onTouchClick.Invoke();
		}
	}

	private bool CheckEnable()
	{
		return this.m_touchEnable;
	}

	public bool IsAdsUnlockType()
	{
		// True whenever a lock image is present, because SetLocked only creates one when
		// adUnlockSprite is set.
		return this.m_lockImg && this.adUnlockSprite != null;
	}

	private void ShowVideoAlert()
	{
		// Loads the "IapPopup" prefab from Resources and centres it under the object tagged
		// "Canvas". The popup gets this id and OnUnlock as its callback, so it can unlock this
		// object once the video is watched.
		UnityEngine.Transform transform = UnityEngine.Object.Instantiate<UnityEngine.Transform>(UnityEngine.Resources.Load<UnityEngine.Transform>("IapPopup"));
		transform.SetParent(UnityEngine.GameObject.FindGameObjectWithTag("Canvas").transform);
		transform.localScale = UnityEngine.Vector3.one;
		transform.localPosition = UnityEngine.Vector3.zero;
		IapPopup component = transform.GetComponent<IapPopup>();
		component.shopType = this.iapShopType;
		component.SetVideoUnlockCallback(this.id, new System.Action(this.OnUnlock));
	}

	private void ShowFullAd(string videoId, System.Action callBack)
	{
		if (!string.IsNullOrEmpty(videoId))
		{
			// In the editor no ad is shown and the object unlocks at once.
			if (UnityEngine.Application.isEditor)
			{
				this.OnUnlock();
				return;
			}
			if (!PluginManager.netAvailable)
			{
				PluginManager.Instance.internalSDk.popAlertDialog(this.m_Alert);
			}
			if (PluginManager.Instance.adsPlugin.ShowAd(2722))
			{
				// Unlocking waits until the ad is removed. OnAdsRemovedHandler then unlocks on an
				// interstitial removal and unsubscribes itself, so it does not fire again.
				PluginManager.Instance.OnAdsRemoveHandler += new System.Action<AdType>(this.OnAdsRemovedHandler);
			}
			else
			{
				PluginManager.Instance.internalSDk.popAlertDialog(this.m_Alert);
			}
		}
	}

	private void OnAdsRemovedHandler(AdType adType)
	{
		if (adType == AdType.AdTypeInterstitialAds)
		{
			this.OnUnlock();
			PluginManager.Instance.OnAdsRemoveHandler -= new System.Action<AdType>(this.OnAdsRemovedHandler);
		}
	}

	private void ShowIapPopup()
	{
		// Opens the same popup as ShowVideoAlert, but passes no callback, so nothing here unlocks
		// the object.
		UnityEngine.Transform transform = UnityEngine.Object.Instantiate<UnityEngine.Transform>(UnityEngine.Resources.Load<UnityEngine.Transform>("IapPopup"));
		transform.SetParent(UnityEngine.GameObject.FindGameObjectWithTag("Canvas").transform);
		transform.localScale = UnityEngine.Vector3.one;
		transform.localPosition = UnityEngine.Vector3.zero;
		transform.GetComponent<IapPopup>().shopType = this.iapShopType;
	}

	private void OnUnlock()
	{
		this.Unlock();
		AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock", 1f, 0f);
		// The particle effect is parented here and destroyed after 3 seconds.
		UnityEngine.Transform transform = UnityEngine.Object.Instantiate<UnityEngine.Transform>(UnityEngine.Resources.Load<UnityEngine.Transform>("IconParticle"));
		transform.transform.SetParent(base.transform);
		transform.transform.localScale = UnityEngine.Vector3.one;
		transform.transform.localPosition = UnityEngine.Vector3.zero;
		UnityEngine.Object.Destroy(transform.gameObject, 3f);
		DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
		// Both tweens read localScale.x when the sequence is built. For example, at scale 1 the
		// object grows to 1.2 over 0.2 s, then returns to 1 over 0.2 s.
		sequence.Append(base.transform.DOScale(base.transform.localScale.x + 0.2f, 0.2f));
		sequence.Append(base.transform.DOScale(base.transform.localScale.x, 0.2f));
		sequence.Play<DG.Tweening.Sequence>();
	}

	public void Unlock()
	{
		UnlockManager.instance.SaveTouchUnlock3(this);
		this.SetUnlocked();
	}

	public void SetUnlocked()
	{
		// The lock image is only destroyed when adUnlockSprite is set, the same condition under
		// which SetLocked creates it.
		if (this.adUnlockSprite != null && this.m_lockImg)
		{
			UnityEngine.Object.Destroy(this.m_lockImg.gameObject);
			this.m_lockImg = null;
		}
		this.m_touchEnable = true;
	}

	public void SetLocked()
	{
		// Skips creating an image when one already exists, so calling this twice makes no second
		// image. The image has raycastTarget off so it does not take clicks meant for this object.
		if (this.adUnlockSprite != null && !this.m_lockImg)
		{
			UnityEngine.GameObject gameObject = new UnityEngine.GameObject("lockImg");
			this.m_lockImg = gameObject.AddComponent<UnityEngine.UI.Image>();
			this.m_lockImg.raycastTarget = false;
			this.m_lockImg.sprite = this.lockType == LockType.Iap ? this.iapUnlockSprite : this.adUnlockSprite;
			if (string.IsNullOrEmpty(this.groupId))
			{
				this.m_lockImg.rectTransform.SetParent(base.transform);
			}
			else
			{
				this.m_lockImg.rectTransform.SetParent(base.transform.parent);
			}
			// The offset is scaled along with the image; for example, lockImgPos (10, 20) with
			// scale 2 places it at (20, 40).
			this.m_lockImg.transform.localPosition = this.lockImgPos * this.lockImgScale;
			this.m_lockImg.transform.localScale = UnityEngine.Vector3.one * this.lockImgScale;
			this.m_lockImg.SetNativeSize();
		}
		// Touch is disabled even when no lock image was created.
		this.m_touchEnable = false;
	}
}
