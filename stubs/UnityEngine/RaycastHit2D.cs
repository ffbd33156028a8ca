// Stand-in for Unity's UnityEngine.RaycastHit2D (engine stand-in, see README).
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
}
