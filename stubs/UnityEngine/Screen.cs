// Stand-in for Unity's UnityEngine.Screen: 1024 x 768 (engine stand-in, see README).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}
}
