// Stand-in for Unity's UnityEngine.SpriteRenderer: sprite, colour and size; bounds from the sprite (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Vector2 size;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 world = sprite != null ? sprite.WorldSize : Vector2.zero;
				if (size != Vector2.zero) world = size;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(world.x * s.x), Mathf.Abs(world.y * s.y), 0));
			}
		}
	}
}
