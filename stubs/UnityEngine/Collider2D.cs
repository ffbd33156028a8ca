// Stand-in for Unity's UnityEngine.Collider2D: world bounds from the transform (engine stand-in, see README).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		/// <summary>
		/// Zero-size bounds at the transform here, unlike Unity's shape bounds.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
