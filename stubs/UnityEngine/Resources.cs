// Stand-in for Unity's UnityEngine.Resources: prefabs are what the host registered under their path; sprites,
// textures, clips and text are blank placeholders named after their path (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			GameObject prefab = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) ? Host.PrefabAsset(path) : null;
			if (prefab != null)
			{
				if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
				return prefab.GetComponent(type);
			}
			string key = type.Name + ":" + path;
			Object asset;
			if (s_assets.TryGetValue(key, out asset)) return asset;
			asset = Placeholder(path, type);
			if (asset != null)
			{
				asset.m_isAsset = true;
				if (asset is Sprite) ((Sprite)asset).texture.m_isAsset = true; // a sprite's texture is the project's too
				s_assets[key] = asset;
			}
			return asset;
		}

		// a text file of the project's Resources, with what it holds
		internal static void AddText(string path, string text)
		{
			TextAsset asset = new TextAsset();
			asset.text = text;
			asset.name = path;
			asset.m_isAsset = true;
			s_assets[typeof(TextAsset).Name + ":" + path] = asset;
		}

		internal static Object Placeholder(string name, Type type)
		{
			Object asset = null;
			if (type == typeof(Texture2D) || type == typeof(Texture)) asset = Texture(name);
			else if (type == typeof(Sprite)) asset = Sprite(Texture(name));
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else if (type == typeof(TextAsset)) asset = new TextAsset();
			if (asset != null) asset.name = name;
			return asset;
		}

		internal static Texture2D Texture(string name)
		{
			Texture2D tex = new Texture2D(Texture2D.PlaceholderSize, Texture2D.PlaceholderSize);
			tex.name = name;
			return tex;
		}

		internal static Sprite Sprite(Texture2D tex)
		{
			return UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		}

		/// <summary>
		/// Gives at most the one asset at exactly this path, while Unity's LoadAll returns every
		/// asset of the type in a Resources folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			T one = Load<T>(path);
			return one != null ? new T[] { one } : new T[0];
		}

		/// <summary>
		/// Loads at once, so the request is already done on return; Unity's LoadAsync completes the
		/// load asynchronously.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest r = new ResourceRequest();
			r.m_asset = Load<T>(path);
			r.m_isDone = true;
			return r;
		}
	}
}
