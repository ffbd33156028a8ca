/// <summary>
/// Tracks what the player has unlocked and stores it all in PlayerPrefs. It also keeps level
/// progress, the rate-us flag and a count of completed levels. A process-wide singleton answers
/// unlock queries in a fixed order: the test override, the full-version purchase flag, the content
/// or level purchase flag that matches the item's shop type, and finally a per-item timestamp. The
/// Save methods write that timestamp as DateTime ticks, and the matching Get methods treat the item
/// as unlocked for 24 hours afterwards. Init must run first so the purchase flags are read under
/// the configured product IDs rather than the default key names.
/// </summary>
public class UnlockManager
{
	/// <summary>
	/// Static, so the value is shared by every caller and survives between scenes. An empty string
	/// means no module is set.
	/// </summary>
	public static string unlockSceneModuleStr = string.Empty;

	private static UnlockManager m_instance;

	/// <summary>
	/// These four values are PlayerPrefs key names for the purchase flags, each holding 1 once
	/// bought. Init replaces the defaults with trimmed GameConfig IDs, so a flag saved before Init
	/// lands under a different key.
	/// </summary>
	public static string full_version = "full_version";

	public static string all_content = "all_content";

	public static string all_level = "all_level";

	public static string no_ads = "no_ads";

	public const string Level1 = "Hair";

	public const string Level2 = "Makeup";

	public const string Level3 = "Dressup";

	/// <summary>
	/// Creates the instance on first access, with no locking.
	/// </summary>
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

	/// <summary>
	/// Call this before any unlock query so that every purchase flag uses the configured key names.
	/// </summary>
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
		// Returns 0 when nothing has been saved yet.
		return UnityEngine.PlayerPrefs.GetInt("CurrentLv");
	}

	public int GetUnlockMapLevel()
	{
		return UnityEngine.PlayerPrefs.GetInt("UnlockMapLevel", 0);
	}

	/// <summary>
	/// A value of -1 means use the current level. The stored value can only grow: with 3 stored,
	/// passing 2 leaves 3 in place, while passing 5 stores 5.
	/// </summary>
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

	/// <summary>
	/// Clears the current level, the unlocked map level and LEVEL_DONE together, then writes them
	/// to disk in one Save.
	/// </summary>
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

	/// <summary>
	/// Only an exact empty string counts as unset. A null passed to SetUnlockSceneModule is not
	/// equal to string.Empty, so it counts as set.
	/// </summary>
	public bool IsUnlockSceneModel()
	{
		return !(UnlockManager.unlockSceneModuleStr == string.Empty);
	}

	/// <summary>
	/// A full-version or all-level purchase unlocks the item outright. Otherwise the item is
	/// unlocked only if a timestamp stored under lock_id by SetItemUnLockStatus_after24h_withId is
	/// less than 24 hours old.
	/// </summary>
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
			// The stored string must be a tick count written by one of the Save methods. Any other
			// text makes long.Parse throw a FormatException.
			long num = long.Parse(UnityEngine.PlayerPrefs.GetString(lock_id));
			// A tick is 100 ns, so multiplying by 1E-07 gives seconds and dividing by 3600 gives
			// hours. Example: a save made 2 hours ago differs by 72,000,000,000 ticks, which is
			// 7200 s or 2 h, under 24, so the result is true. A timestamp later than now gives
			// negative hours and also passes.
			if (((System.DateTime.Now.Ticks - num) * 1E-07f / 3600f < 24f))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Saving again overwrites the timestamp, which restarts the 24-hour window.
	/// </summary>
	public void SetItemUnLockStatus_after24h_withId(string lock_id)
	{
		if (!string.IsNullOrEmpty(lock_id))
		{
			UnityEngine.PlayerPrefs.SetString(lock_id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Trimming removes stray whitespace from the configured IDs, which become PlayerPrefs key
	/// names as well as product IDs.
	/// </summary>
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

	/// <summary>
	/// There are three ways to get full-version access: the test override, the full_version flag,
	/// or owning all_content and all_level while PluginManager also reports ads removed by
	/// purchase.
	/// </summary>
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
		// Unlike GetUnlockFullVersion, this check does not need the ad-removal state.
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

	/// <summary>
	/// Uses the same rule as GetItemUnLockStatus_after24h_levelPackage_withId, reading timestamps
	/// written by SaveMapSceneUnlocked.
	/// </summary>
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

	/// <summary>
	/// The content purchase counts only for Full_Decora icons and the level purchase only for
	/// Full_Level icons. The 24-hour timestamp is checked only when the icon's lockType is Video.
	/// Example: a Full_Level Video icon with only all_content bought falls through to the timestamp
	/// check.
	/// </summary>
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

	/// <summary>
	/// Writes the same tick format as the other Save methods, so any Get method that reads the same
	/// id accepts it.
	/// </summary>
	public void SaveById(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			UnityEngine.PlayerPrefs.SetString(id, System.DateTime.Now.Ticks.ToString());
			UnityEngine.PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Same decision order as GetSideIconUnlockStatus, applied to a BaseTool.
	/// </summary>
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

	/// <summary>
	/// Same decision order as GetSideIconUnlockStatus, applied to a UITouchLock.
	/// </summary>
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

	/// <summary>
	/// Same decision order as the other icon checks, but it also logs the id before parsing the
	/// timestamp.
	/// </summary>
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

	/// <summary>
	/// Same decision order again, applied to a UITouchLock3, whose lock type is checked against its
	/// own Video value.
	/// </summary>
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

	/// <summary>
	/// Stores 1 under the rate_us key, and GetRateused treats only that exact value as true.
	/// </summary>
	public void SaveRateused()
	{
		UnityEngine.PlayerPrefs.SetInt("rate_us", 1);
		UnityEngine.PlayerPrefs.Save();
	}

	public bool GetRateused()
	{
		return UnityEngine.PlayerPrefs.GetInt("rate_us", 0) == 1;
	}

	/// <summary>
	/// Reads the current count (0 if unset), adds one and writes it back, so each call counts one
	/// completed level.
	/// </summary>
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
