// Stand-in for Unity's UnityEngine.Application: a desktop player, not the editor (engine stand-in, see README).
namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string streamingAssetsPath { get { return "StreamingAssets"; } }

		// beside the saved PlayerPrefs, as Unity's desktop player keeps it
		public static string persistentDataPath { get { return System.IO.Path.GetDirectoryName(PlayerPrefs.FilePath); } }

		public static void OpenURL(string url) { Host.Print("[open url] " + url); }

		public static void Quit()
		{
			Host.Print("[quit]");
			Host.QuitRequested = true;
		}
	}
}
