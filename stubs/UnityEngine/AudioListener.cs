// Stand-in for Unity's UnityEngine.AudioListener: the master volume (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}
