// Stand-in for Unity's UnityEngine.Debug: prints a line (engine stand-in, see README).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.Print("[log] " + message); }
		public static void LogError(object message) { Host.Error("[error] " + message); }
	}
}
