// Stand-in for Unity's UnityEngine.Random, seedable (engine stand-in, see README).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed) { s_random = new System.Random(seed); }

		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

		// Max is exclusive, as in Unity; an empty range gives min.
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}
}
