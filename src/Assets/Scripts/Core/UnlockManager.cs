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

	private UnityEngine.Transform target;

	public UnityEngine.Events.UnityEvent onTouchDown;

	public UnityEngine.Events.UnityEvent onTouchClick;

	public string id;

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
		if (this.m_lockImg != null && this.lockType != LockType.None)
		{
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
		return this.m_lockImg && this.adUnlockSprite != null;
	}

	private void ShowVideoAlert()
	{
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
		UnityEngine.Transform transform = UnityEngine.Object.Instantiate<UnityEngine.Transform>(UnityEngine.Resources.Load<UnityEngine.Transform>("IconParticle"));
		transform.transform.SetParent(base.transform);
		transform.transform.localScale = UnityEngine.Vector3.one;
		transform.transform.localPosition = UnityEngine.Vector3.zero;
		UnityEngine.Object.Destroy(transform.gameObject, 3f);
		DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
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
		if (this.adUnlockSprite != null && this.m_lockImg)
		{
			UnityEngine.Object.Destroy(this.m_lockImg.gameObject);
			this.m_lockImg = null;
		}
		this.m_touchEnable = true;
	}

	public void SetLocked()
	{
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
			this.m_lockImg.transform.localPosition = this.lockImgPos * this.lockImgScale;
			this.m_lockImg.transform.localScale = UnityEngine.Vector3.one * this.lockImgScale;
			this.m_lockImg.SetNativeSize();
		}
		this.m_touchEnable = false;
	}
}
[UnityEngine.DisallowMultipleComponent]
public class UITouchScale : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler
{
	public UnityEngine.Transform target;

	public bool onlyScale;

	public float changeScale = 0.14f;

	public float during = 0.5f;

	public bool animable = true;

	public UnityEngine.Vector3 baseScale = UnityEngine.Vector3.one;

	private UnityEngine.UI.Button m_btn;

	private UnityEngine.UI.Toggle m_Toggle;

	public UnityEngine.Events.UnityEvent onTouchDown;

	public UnityEngine.Events.UnityEvent onTouchClick;

	public bool downPlaySound;

	public bool m_defaultSoundConfig = true;

	public string clickSound = string.Empty;

	private void Start()
	{
		if (!this.target)
		{
			this.target = base.transform;
		}
		this.m_btn = this.target.GetComponent<UnityEngine.UI.Button>();
		this.m_Toggle = this.target.GetComponent<UnityEngine.UI.Toggle>();
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (this.CheckEnable())
		{
			this.onTouchDown.Invoke();
			if (this.animable)
			{
				this.Anim();
			}
			if (this.downPlaySound && !string.IsNullOrEmpty(this.clickSound))
			{
				AudioManager.Instance.PlaySoundEffect(this.clickSound, 1f, 0f);
			}
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (this.CheckEnable())
		{
			if (!this.downPlaySound && !string.IsNullOrEmpty(this.clickSound))
			{
				AudioManager.Instance.PlaySoundEffect(this.clickSound, 1f, 0f);
			}
			else if (this.m_defaultSoundConfig && string.IsNullOrEmpty(this.clickSound))
			{
				GameAudio.Instance.PlayTouchButton();
			}
			this.onTouchClick.Invoke();
		}
	}

	private bool CheckEnable()
	{
		if (!base.enabled)
		{
			return false;
		}
		if (this.m_Toggle != null)
		{
			if (!this.m_Toggle.IsInteractable() || !this.m_Toggle.enabled)
			{
				return false;
			}
		}
		if (this.m_btn != null && (!this.m_btn.IsInteractable() || !this.m_btn.enabled))
		{
			return false;
		}
		return true;
	}

	public void Anim()
	{
		if (this.onlyScale)
		{
			DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
			sequence.Append(this.target.DOScale(this.baseScale * (1f + this.changeScale), this.during / 2f));
			sequence.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x, this.baseScale.y, 1f), this.during / 2f));
			sequence.Play<DG.Tweening.Sequence>();
		}
		else
		{
			DG.Tweening.Sequence sequence2 = DG.Tweening.DOTween.Sequence();
			if (this.baseScale.x * this.baseScale.y > 0f)
			{
				sequence2.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x + this.changeScale, this.baseScale.y - this.changeScale, 1f), this.during / 4f));
				sequence2.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x - this.changeScale, this.baseScale.y + this.changeScale, 1f), this.during / 4f));
			}
			else
			{
				sequence2.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x - this.changeScale, this.baseScale.y - this.changeScale, 1f), this.during / 4f));
				sequence2.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x + this.changeScale, this.baseScale.y + this.changeScale, 1f), this.during / 4f));
			}
			sequence2.Append(this.target.DOScale(new UnityEngine.Vector3(this.baseScale.x, this.baseScale.y, 1f), this.during / 3f));
			sequence2.Play<DG.Tweening.Sequence>();
		}
	}
}
public class UnlockManager
{
	public static string unlockSceneModuleStr = string.Empty;

	private static UnlockManager m_instance;

	public static string full_version = "full_version";

	public static string all_content = "all_content";

	public static string all_level = "all_level";

	public static string no_ads = "no_ads";

	public const string Level1 = "Hair";

	public const string Level2 = "Makeup";

	public const string Level3 = "Dressup";

	public static UnlockManager instance
	{
		get
		{
			if (UnlockManager.m_instance == null)
			{
				UnlockManager.m_instance = new UnlockManager();
			}
			return UnlockManager.m_instance;
		}
	}

	public void Init()
	{
		this.SetIAPID();
	}

	public void SetCurrentLevel(int level)
	{
		UnityEngine.PlayerPrefs.SetInt("CurrentLv", level);
		UnityEngine.PlayerPrefs.Save();
	}

	public int GetCurrentLevel()
	{
		return UnityEngine.PlayerPrefs.GetInt("CurrentLv");
	}

	public int GetUnlockMapLevel()
	{
		return UnityEngine.PlayerPrefs.GetInt("UnlockMapLevel", 0);
	}

	public void SetMapLevelUnlock(int value = -1)
	{
		if (value == -1)
		{
			value = this.GetCurrentLevel();
		}
		if (this.GetUnlockMapLevel() < value)
		{
			UnityEngine.PlayerPrefs.SetInt("UnlockMapLevel", value);
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public void ResetMapLevel()
	{
		this.SetCurrentLevel(0);
		UnityEngine.PlayerPrefs.SetInt("UnlockMapLevel", 0);
		UnityEngine.PlayerPrefs.SetInt("LEVEL_DONE", 0);
		UnityEngine.PlayerPrefs.Save();
	}

	public void SetUnlockSceneModule(string str)
	{
		UnlockManager.unlockSceneModuleStr = str;
	}

	public string GetUnlockSceneModule()
	{
		return UnlockManager.unlockSceneModuleStr;
	}

	public bool IsUnlockSceneModel()
	{
		return !(UnlockManager.unlockSceneModuleStr == string.Empty);
	}

	public bool GetItemUnLockStatus_after24h_levelPackage_withId(string lock_id)
	{
		if (this.GetUnlockFullVersion())
		{
			return true;
		}
		if (this.GetUnlockAllLevel())
		{
			return true;
		}
		if (!string.IsNullOrEmpty(lock_id) && UnityEngine.PlayerPrefs.HasKey(lock_id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(lock_id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SetItemUnLockStatus_after24h_withId(string lock_id)
	{
		if (!string.IsNullOrEmpty(lock_id))
		{
			UnityEngine.PlayerPrefs.SetString(lock_id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	private void SetIAPID()
	{
		UnlockManager.full_version = GameConfig.gp_full_version.Trim();
		UnlockManager.all_content = GameConfig.gp_all_content.Trim();
		UnlockManager.all_level = GameConfig.gp_all_level.Trim();
		UnlockManager.no_ads = GameConfig.gp_no_ads.Trim();
	}

	public void PrintIAPID()
	{
		UnityEngine.Debug.Log("####  IAP ID Start ####");
		UnityEngine.Debug.Log("full_version\t=" + UnlockManager.full_version);
		UnityEngine.Debug.Log("all_content\t=" + UnlockManager.all_content);
		UnityEngine.Debug.Log("all_level \t=" + UnlockManager.all_level);
		UnityEngine.Debug.Log("no_ads \t\t=" + UnlockManager.no_ads);
		UnityEngine.Debug.Log("####  IAP ID End ####");
	}

	public bool GetUnlockFullVersion()
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1 && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1 && PluginManager.Instance.IsAdRemovedByIAP)
		{
			return true;
		}
		return false;
	}

	public void SaveUnlockFullVersion()
	{
		UnityEngine.PlayerPrefs.SetInt(UnlockManager.full_version, 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public bool GetUnlockAllContent()
	{
		return GameConfig.test == GameConfig.Test.UnlockAll || (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1 || UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1);
	}

	public void SaveUnlockAllContent()
	{
		UnityEngine.PlayerPrefs.SetInt(UnlockManager.all_content, 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public bool GetUnlockAllLevel()
	{
		return GameConfig.test == GameConfig.Test.UnlockAll || (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1 || UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1);
	}

	public void SaveUnlockAllLevel()
	{
		UnityEngine.PlayerPrefs.SetInt(UnlockManager.all_level, 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public bool GetMapSceneUnlockStatus(string id)
	{
		if (this.GetUnlockFullVersion())
		{
			return true;
		}
		if (this.GetUnlockAllLevel())
		{
			return true;
		}
		if (!string.IsNullOrEmpty(id) && UnityEngine.PlayerPrefs.HasKey(id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveMapSceneUnlocked(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			UnityEngine.PlayerPrefs.SetString(id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public bool GetSideIconUnlockStatus(ToolIconButton icon)
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Decora && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Level && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1)
		{
			return true;
		}
		if (icon.lockType == ToolIconButton.LockType.Video && !string.IsNullOrEmpty(icon.id) && UnityEngine.PlayerPrefs.HasKey(icon.id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(icon.id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveSideIconUnlock(ToolIconButton icon)
	{
		if (!string.IsNullOrEmpty(icon.id))
		{
			UnityEngine.PlayerPrefs.SetString(icon.id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public void SaveById(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			UnityEngine.PlayerPrefs.SetString(id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public bool GetToolUnlockStatus(BaseTool icon)
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Decora && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Level && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1)
		{
			return true;
		}
		if (icon.lockType == BaseTool.LockType.Video && !string.IsNullOrEmpty(icon.id) && UnityEngine.PlayerPrefs.HasKey(icon.id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(icon.id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveToolUnlock(BaseTool icon)
	{
		if (!string.IsNullOrEmpty(icon.id))
		{
			UnityEngine.PlayerPrefs.SetString(icon.id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public bool GetTouchUnlockStatus(UITouchLock icon)
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Decora && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Level && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1)
		{
			return true;
		}
		if (icon.lockType == UITouchLock.LockType.Video && !string.IsNullOrEmpty(icon.id) && UnityEngine.PlayerPrefs.HasKey(icon.id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(icon.id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveTouchUnlock(UITouchLock icon)
	{
		if (!string.IsNullOrEmpty(icon.id))
		{
			UnityEngine.PlayerPrefs.SetString(icon.id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public bool GetTouchUnlock2Status(UITouchLock2 icon)
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Decora && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Level && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1)
		{
			return true;
		}
		if (icon.lockType == UITouchLock2.LockType.Video && !string.IsNullOrEmpty(icon.id) && UnityEngine.PlayerPrefs.HasKey(icon.id))
		{
			UnityEngine.Debug.Log("####  icon.id  ####" + icon.id);
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(icon.id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveTouchUnlock2(UITouchLock2 icon)
	{
		if (!string.IsNullOrEmpty(icon.id))
		{
			UnityEngine.PlayerPrefs.SetString(icon.id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public bool GetTouchUnlock3Status(UITouchLock3 icon)
	{
		if (GameConfig.test == GameConfig.Test.UnlockAll)
		{
			return true;
		}
		if (UnityEngine.PlayerPrefs.GetInt(UnlockManager.full_version, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Decora && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_content, 0) == 1)
		{
			return true;
		}
		if (icon.iapShopType == IapPopup.IapShopType.Full_Level && UnityEngine.PlayerPrefs.GetInt(UnlockManager.all_level, 0) == 1)
		{
			return true;
		}
		if (icon.lockType == UITouchLock3.LockType.Video && !string.IsNullOrEmpty(icon.id) && UnityEngine.PlayerPrefs.HasKey(icon.id))
		{
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(icon.id));
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	public void SaveTouchUnlock3(UITouchLock3 icon)
	{
		if (!string.IsNullOrEmpty(icon.id))
		{
			UnityEngine.PlayerPrefs.SetString(icon.id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	public void SaveRateused()
	{
		UnityEngine.PlayerPrefs.SetInt("rate_us", 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public bool GetRateused()
	{
		return UnityEngine.PlayerPrefs.GetInt("rate_us", 0) == 1;
	}

	public void SaveLvCompleteCount()
	{
		UnityEngine.PlayerPrefs.SetInt("lv_complete_count", this.GetLvCompleteCount() + 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public void ResetLvCompleteCount()
	{
		UnityEngine.PlayerPrefs.SetInt("lv_complete_count", 0);
		UnityEngine.PlayerPrefs.Save();
	}

	public int GetLvCompleteCount()
	{
		return UnityEngine.PlayerPrefs.GetInt("lv_complete_count", 0);
	}
}
public class ToolHover
{
	private float m_deltaTimeCount;

	public float m_keepTime = 4f;

	public System.Action<float> m_progressUpdateAction;

	public System.Action m_progressFinishAction;

	public float m_finishProgress = 0.1f;

	public bool m_isFade = true;

	public float m_progress = 1f;

	public bool m_isFinish;

	public void OnHover()
	{
		if (this.m_deltaTimeCount > this.m_keepTime)
		{
			return;
		}
		this.m_deltaTimeCount += UnityEngine.Time.deltaTime;
		if (this.m_isFade)
		{
			this.m_progress = (this.m_keepTime - this.m_deltaTimeCount) / this.m_keepTime;
		}
		else
		{
			this.m_progress = this.m_deltaTimeCount / this.m_keepTime;
		}
		if (this.m_progressUpdateAction != null)
		{
			if (this.m_isFade)
			{
				this.m_progressUpdateAction(1f - this.m_progress);
			}
			else
			{
				this.m_progressUpdateAction(this.m_progress);
			}
		}
		bool flag = false;
		if (this.m_isFade)
		{
			flag = (this.m_progress < this.m_finishProgress);
		}
		else
		{
			flag = (this.m_progress > this.m_finishProgress);
		}
		if (flag && this.m_progressFinishAction != null && !this.m_isFinish)
		{
			this.m_progressFinishAction();
			this.m_isFinish = true;
		}
	}
}
public class ToolHoverAnimHelper : UnityEngine.MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void AnimGameObject(CollisionTriggerTool tool, UnityEngine.GameObject target, System.Action action, bool removeCollider = true)
	{
		BlockLayer.Show("BlockLayer2");
		UnityEngine.Transform transform = target.transform;
		tool.drager.enabled = false;
		if (removeCollider)
		{
			UnityEngine.Collider2D component = target.GetComponent<UnityEngine.Collider2D>();
			System.Collections.Generic.List<UnityEngine.Collider2D> list = new System.Collections.Generic.List<UnityEngine.Collider2D>();
			for (int i = 0; i < tool.colliders.Length; i++)
			{
				if (component != tool.colliders[i])
				{
					list.Add(tool.colliders[i]);
				}
			}
			tool.colliders = list.ToArray();
		}
		if (action != null)
		{
			action();
		}
	}

	public void FinishAnim(CollisionTriggerTool tool)
	{
		tool.BackPosition();
		tool.drager.OnTweenOverAction += new System.Action<UGUIDrag>(this.OnToolTweenBack);
	}

	private void OnToolTweenBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= new System.Action<UGUIDrag>(this.OnToolTweenBack);
		drager.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
		drager.enabled = true;
		BlockLayer.Remove(0f);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
