// Stand-in for Unity's UnityEngine.Physics2D: queries against enabled colliders in active objects (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		static List<Collider2D> Colliders(int layerMask)
		{
			List<Collider2D> list = Host.Live<Collider2D>().FindAll(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0);
			list.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
			return list;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			Collider2D[] all = OverlapPointAll(point, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
		{
			return Colliders(layerMask).FindAll(c => c.bounds.Contains(point)).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			// Colliders are tested by their axis-aligned bounds, so the circle acts as a square
			// box.
			Bounds probe = new Bounds(point, new Vector3(2 * radius, 2 * radius, 0));
			return Colliders(layerMask).FindAll(c => c.bounds.Intersects(probe)).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			RaycastHit2D hit = new RaycastHit2D();
			// Rays stop after 100 units and advance in steps of 0.01, unlike Unity's exact cast.
			float length = direction.magnitude < 1e-6f ? 0 : Mathf.Min(distance, 100f);
			Vector2 dir = length > 0 ? direction / direction.magnitude : Vector2.zero;
			List<Collider2D> colliders = Colliders(layerMask);
			for (float d = 0; d <= length; d += 0.01f)
			{
				Vector2 p = origin + dir * d;
				foreach (Collider2D c in colliders)
				{
					if (c.bounds.Contains(p))
					{
						hit.collider = c;
						hit.point = p;
						return hit;
					}
				}
				if (length == 0) break;
			}
			return hit;
		}
	}
}
