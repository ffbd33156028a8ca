// Stand-in for Unity's UnityEngine.ParticleSystem: state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}
}
