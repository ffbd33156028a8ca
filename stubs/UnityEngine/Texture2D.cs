// Stand-in for Unity's UnityEngine.Texture2D: real pixels; what the art would hold is a blank placeholder (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		// the size of a placeholder for missing art
		public const int PlaceholderSize = 128;

		Color32[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color32[width * height];
		}

		public TextureFormat format { get { return TextureFormat.ARGB32; } }

		public Color GetPixel(int x, int y) { return m_pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)]; }
		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c;
		}
		public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }

		// Copies from the active render texture, which holds a blank picture: what a renderer would draw is not rebuilt.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
			}
		}

		public void Apply() { }
	}
}
