// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (engine stand-in, see README).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
	}
}
