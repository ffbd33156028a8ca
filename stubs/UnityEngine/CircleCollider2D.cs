// Stand-in for Unity's UnityEngine.CircleCollider2D (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				float r = radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
				return new Bounds(transform.TransformPoint(offset), new Vector3(2 * r, 2 * r, 0));
			}
		}
	}
}
