// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler: the host's input sends it (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
