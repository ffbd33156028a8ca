// Stand-in for Unity's UnityEngine.UI.Text (engine stand-in, see README).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
