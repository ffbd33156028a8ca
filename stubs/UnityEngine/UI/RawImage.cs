// Stand-in for Unity's UnityEngine.UI.RawImage (engine stand-in, see README).
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture;

		protected override Vector2 NativeSize { get { return texture != null ? new Vector2(texture.width, texture.height) : base.NativeSize; } }
	}
}
