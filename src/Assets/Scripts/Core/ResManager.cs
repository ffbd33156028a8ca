using UnityEngine;

public static class ResManager
{
	// the address prefix of StreamingAssets files, for WWW
	public static string streamingAssetPath = "file://" + Application.streamingAssetsPath + "/";
}
