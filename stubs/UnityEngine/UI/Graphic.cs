// Stand-in for Unity's UnityEngine.UI.Graphic: colour, raycast target, native size; drawing is state only (engine stand-in, see README).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		protected virtual Vector2 NativeSize { get { return rectTransform.sizeDelta; } }

		public void SetNativeSize() { rectTransform.sizeDelta = NativeSize; }
	}
}
