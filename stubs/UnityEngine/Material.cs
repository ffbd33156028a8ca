// Stand-in for Unity's UnityEngine.Material: state only (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Texture mainTexture;
		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			color = source.color;
			foreach (KeyValuePair<string, float> kv in source.m_floats) m_floats[kv.Key] = kv.Value;
		}

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name)
		{
			float v;
			return m_floats.TryGetValue(name, out v) ? v : 0;
		}
	}
}
