// Stand-in for the drag-and-paint kit's PaintCompleteChecker (written from its callers), see README.
using System.Collections.Generic;
using UnityEngine;

// Measures how much of an area the brush has covered. It sits on the painter; `checkData` holds the area's check
// points in this transform's local units. A point counts as covered once a stroke (the screen points given to
// Drawing, joined until EndDraw) passes within one grid cell (checkData.gridSize.x x 0.01 local units) of it.
// It works on its own copy of the points: others (FoamTool) read the same list.
public class PaintCompleteChecker : MonoBehaviour
{
	public ScribbleCheckData checkData;

	List<Vector2> m_left;
	int m_total;
	bool m_hasLast;
	Vector2 m_last;

	// the share of the check points covered since the start or the last Reset, 0..1
	public float Progress
	{
		get
		{
			if (!Load() || m_total == 0) return 0;
			return (float)(m_total - m_left.Count) / m_total;
		}
	}

	public void Drawing(Vector3 screenPos, Camera camera = null)
	{
		Camera cam = camera != null ? camera : Camera.main;
		if (cam == null || !Load()) return;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
		Vector2 point = transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
		Vector2 from = m_hasLast ? m_last : point;
		float radius = checkData.gridSize.x * 0.01f;
		m_left.RemoveAll(p => DistanceToSegment(p, from, point) <= radius);
		m_last = point;
		m_hasLast = true;
	}

	public void EndDraw()
	{
		m_hasLast = false;
	}

	public void Reset()
	{
		m_left = null;
		m_hasLast = false;
		Load();
	}

	// takes the copy of the points once there is data
	bool Load()
	{
		if (m_left != null) return true;
		if (checkData == null) return false;
		m_left = new List<Vector2>(checkData.checkPoints);
		m_total = m_left.Count;
		return true;
	}

	static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
	{
		Vector2 ab = b - a;
		float lengthSq = ab.x * ab.x + ab.y * ab.y;
		float t = lengthSq > 0 ? Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSq) : 0;
		return Vector2.Distance(p, a + ab * t);
	}
}
