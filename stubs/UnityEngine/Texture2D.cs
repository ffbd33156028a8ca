// Stand-in for Unity's UnityEngine.Texture2D: real pixels; what the art would hold is a blank placeholder (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		// the size of a placeholder for missing art
		public const int PlaceholderSize = 128;

		Color32[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		/// <summary>
		/// The format and mipChain arguments are ignored and pixels are always held as Color32,
		/// unlike Unity, which keeps the given format and builds mipmaps when mipChain is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color32[width * height];
		}

		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c;
		}

		// Copies from the active render texture, which holds a blank picture: what a renderer would draw is not rebuilt.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
			}
		}

		/// <summary>
		/// Does nothing here, while Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// a real PNG of the pixels (RGBA, 8 bits)
		public byte[] EncodeToPNG()
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = m_pixels[y * m_width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(zs);
			}
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)m_width);
			BigEndian(header, 4, (uint)m_height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			byte[] crc = new byte[4];
			BigEndian(crc, 0, Crc(head, 4, data));
			s.Write(crc, 0, 4);
		}

		static uint Crc(byte[] head, int from, byte[] data)
		{
			uint c = 0xFFFFFFFF;
			for (int i = from; i < head.Length + data.Length; i++)
			{
				byte b = i < head.Length ? head[i] : data[i - head.Length];
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}
}
