// Stand-in for Unity's UnityEngine.RectTransform: size, pivot, and a position anchored to a point of the parent's rectangle (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		// relative to the anchors' point in the parent's rectangle
		public Vector2 anchoredPosition
		{
			get { Vector2 a = AnchorPoint(); return new Vector2(m_localPosition.x - a.x, m_localPosition.y - a.y); }
			set { Vector2 a = AnchorPoint(); m_localPosition = new Vector3(value.x + a.x, value.y + a.y, m_localPosition.z); }
		}

		Vector2 AnchorPoint()
		{
			RectTransform p = m_parent as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			Vector2 a = (anchorMin + anchorMax) * 0.5f;
			return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
		}

		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
			set { Vector2 max = offsetMax; SetOffsets(value, max); }
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
			set { Vector2 min = offsetMin; SetOffsets(min, value); }
		}

		void SetOffsets(Vector2 min, Vector2 max)
		{
			sizeDelta = max - min;
			anchoredPosition = new Vector2(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y);
		}

		// the rectangle in world space, for pointer hits
		internal Rect WorldRect()
		{
			Vector3 s = lossyScale;
			Vector3 p = position;
			Rect r = rect;
			float w = r.width * Mathf.Abs(s.x), h = r.height * Mathf.Abs(s.y);
			return new Rect(p.x + r.x * Mathf.Abs(s.x), p.y + r.y * Mathf.Abs(s.y), w, h);
		}
	}
}
