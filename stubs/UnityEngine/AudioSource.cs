// Stand-in for Unity's UnityEngine.AudioSource: the speaker prints the clip's name (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool mute;
		float m_endTime = -1;

		public bool isPlaying { get { return m_endTime >= 0 && (loop || Time.time < m_endTime); } }

		public void Play()
		{
			if (clip == null) return;
			m_endTime = Time.time + clip.length;
			Speak(clip, volume);
		}

		public void Stop() { m_endTime = -1; }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null) Speak(oneShot, volume * volumeScale);
		}

		/// <summary>
		/// Prints the clip's name where Unity would play the sound; nothing is heard.
		/// </summary>
		void Speak(AudioClip c, float v)
		{
			bool silent = mute || v <= 0 || AudioListener.volume <= 0;
			Host.Print("[audio] " + c.name + (loop ? " (loop)" : "") + (silent ? " (muted)" : ""));
		}
	}
}
