// Stand-in for Unity's UnityEngine.UI.Image (engine stand-in, see README).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;

		protected override Vector2 NativeSize { get { return sprite != null ? sprite.rect.size : base.NativeSize; } }
	}
}
