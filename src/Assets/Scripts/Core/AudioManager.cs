/*
 * A lazily created singleton that survives scene loads owns one AudioSource for every effect, and
 * adds a new AudioSource for each tracked sound, keyed by a fresh GUID in m_musics. Delayed
 * effects wait in a coroutine. Each new tracked sound first prunes the sources that have stopped.
 * Every stop goes through StopMusicByGUID, which drops the entry and destroys the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Plays clips loaded from Resources by path: one-shot effects, and tracked sounds ("music") that can be stopped
// by the id PlayMusic returns or by path.
public class AudioManager : MonoBehaviour
{
	private static AudioManager m_instance;

	public float bgMusicVolume = 1;

	private AudioSource m_effects;
	private Dictionary<string, AudioSource> m_musics = new Dictionary<string, AudioSource>();

	public static AudioManager Instance
	{
		get
		{
			// Unity's bool test treats a destroyed manager as missing, so a new GameObject is
			// built.
			if (!m_instance)
			{
				GameObject go = new GameObject("AudioManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<AudioManager>();
				// The effects source is set only here.
				m_instance.m_effects = go.AddComponent<AudioSource>();
			}
			return m_instance;
		}
	}

	public void PlaySoundEffect(string path, float volume = 1, float delay = 0)
	{
		PlaySoundEffect(Resources.Load<AudioClip>(path), volume, delay);
	}

	public void PlaySoundEffect(AudioClip clip, float volume = 1, float delay = 0)
	{
		if (clip == null)
		{
			return;
		}
		if (delay > 0)
		{
			StartCoroutine(PlayLater(clip, volume, delay));
		}
		else
		{
			m_effects.PlayOneShot(clip, volume);
		}
	}

	IEnumerator PlayLater(AudioClip clip, float volume, float delay)
	{
		yield return new WaitForSeconds(delay);
		m_effects.PlayOneShot(clip, volume);
	}

	// single: stop what is already playing from the same path first
	public string PlayMusic(string path, float volume = 1, bool loop = false, bool single = true)
	{
		return PlayMusic(Resources.Load<AudioClip>(path), volume, loop, single);
	}

	public string PlayMusic(AudioClip clip, float volume = 1, bool loop = false, bool single = true)
	{
		if (clip == null)
		{
			return null;
		}
		if (single)
		{
			// Passes the clip's name rather than the load path, so a same-named clip loaded from
			// another folder also stops.
			StopMusicByPath(clip.name);
		}
		// Non-looping sources that have ended are destroyed here, as nothing else checks them.
		RemoveFinished();
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		// Each call gets a new id, so two plays of one clip stay separate.
		string id = Guid.NewGuid().ToString();
		m_musics[id] = source;
		return id;
	}

	public void StopMusicByGUID(string id)
	{
		AudioSource source;
		if (id != null && m_musics.TryGetValue(id, out source))
		{
			m_musics.Remove(id);
			Release(source);
		}
	}

	public void StopMusicByPath(string path)
	{
		// Iterates a copy, since StopMusicByGUID removes entries from m_musics during the loop.
		foreach (KeyValuePair<string, AudioSource> kv in new List<KeyValuePair<string, AudioSource>>(m_musics))
		{
			// Case-insensitive: "Audio/bg" and "bg" both match a clip named "bg".
			if (string.Equals(kv.Value.clip.name, path, StringComparison.OrdinalIgnoreCase) || path.EndsWith("/" + kv.Value.clip.name, StringComparison.OrdinalIgnoreCase))
			{
				StopMusicByGUID(kv.Key);
			}
		}
	}

	void RemoveFinished()
	{
		foreach (KeyValuePair<string, AudioSource> kv in new List<KeyValuePair<string, AudioSource>>(m_musics))
		{
			if (!kv.Value.isPlaying)
			{
				StopMusicByGUID(kv.Key);
			}
		}
	}

	void Release(AudioSource source)
	{
		source.Stop();
		// Destroys only the AudioSource component; the manager's GameObject stays.
		Destroy(source);
	}
}
