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

		public Texture2D texture { get { return Resources.Texture(AssetName); } }
		public Texture2D textureNonReadable { get { return Resources.Texture(AssetName); } }

		// the file's path below StreamingAssets
		string AssetName
		{
			get
			{
				string folder = Application.streamingAssetsPath + "/";
				int at = m_url.IndexOf(folder, StringComparison.Ordinal);
				return at >= 0 ? m_url.Substring(at + folder.Length) : m_url;
			}
		}

		public void Dispose() { }
	}
}
