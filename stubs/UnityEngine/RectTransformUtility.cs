// Stand-in for Unity's UnityEngine.RectTransformUtility (engine stand-in, see README).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : Host.WorldPoint(screenPoint);
			localPoint = rect.InverseTransformPoint(new Vector3(world.x, world.y, rect.position.z));
			// Always returns true, unlike Unity, which returns false when the screen ray misses
			// the rectangle's plane.
			return true;
		}
	}
}
