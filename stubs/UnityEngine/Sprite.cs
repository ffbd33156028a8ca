// Stand-in for Unity's UnityEngine.Sprite (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Texture2D m_texture;
		Rect m_rect;
		float m_pixelsPerUnit = 100;

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100, 0, SpriteMeshType.Tight); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			Sprite s = new Sprite();
			s.m_texture = texture;
			s.m_rect = rect;
			s.m_pixelsPerUnit = pixelsPerUnit;
			s.name = texture != null ? texture.name : "";
			return s;
		}

		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		public Rect textureRect { get { return m_rect; } }
		/// <summary>
		/// Always false, unlike Unity, which reports true for a sprite packed into an atlas.
		/// </summary>
		public bool packed { get { return false; } }

		internal Vector2 WorldSize { get { return new Vector2(m_rect.width / m_pixelsPerUnit, m_rect.height / m_pixelsPerUnit); } }
	}
}
