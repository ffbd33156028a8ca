// Stand-in for Unity's UnityEngine.UI.ScrollRect: state only (engine stand-in, see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}
}
