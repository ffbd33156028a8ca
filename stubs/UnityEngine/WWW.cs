// Stand-in for Unity's UnityEngine.WWW: StreamingAssets reads give blank placeholder textures named after the address (engine stand-in, see README).
using System;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string m_url;

		public WWW(string url) { m_url = url; }

		public override bool keepWaiting { get { return false; } }
		public bool isDone { get { return true; } }
		public string error { get { return null; } }
		public string url { get { return m_url; } }

		public Texture2D texture { get { return Resources.Texture(m_url); } }
		public Texture2D textureNonReadable { get { return Resources.Texture(m_url); } }

		public void Dispose() { }
	}
}
