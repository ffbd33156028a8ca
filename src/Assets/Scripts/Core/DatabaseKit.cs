using UnityEngine;

// Saved indices (the choices a level keeps for the next ones).
public static class DatabaseKit
{
	public static int GetIndex(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SaveIndex(string key, int index)
	{
		PlayerPrefs.SetInt(key, index);
		PlayerPrefs.Save();
	}
}
