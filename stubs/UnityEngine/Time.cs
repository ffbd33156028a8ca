// Stand-in for Unity's UnityEngine.Time: simulated, the host's frames set it (engine stand-in, see README).
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time;
		internal static float s_deltaTime = Host.FrameTime;
		internal static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static int frameCount { get { return s_frameCount; } }
	}
}
