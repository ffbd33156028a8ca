// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData, filled by the host's input (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
		public bool dragging;
		public GameObject pointerPress;
		public GameObject pointerDrag;
	}
}
