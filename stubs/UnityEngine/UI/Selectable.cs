// Stand-in for Unity's UnityEngine.UI.Selectable (engine stand-in, see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public bool IsInteractable() { return interactable; }
	}
}
