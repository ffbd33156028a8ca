// Stand-in for Unity's UnityEngine.AudioClip: a placeholder named after its path (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}
}
