// Stand-in for Unity's UnityEngine.RenderTexture: size and state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class RenderTexture : Texture
	{
		internal bool m_rendered;

		public bool autoGenerateMips;
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			m_width = width;
			m_height = height;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp) { Destroy(temp); }
	}
}
