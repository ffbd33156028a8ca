// Stand-in for Unity's UnityEngine.Material: state only (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Texture mainTexture;

		public Material(Shader shader) { }

		public void SetFloat(string name, float value) { m_floats[name] = value; }
	}
}
