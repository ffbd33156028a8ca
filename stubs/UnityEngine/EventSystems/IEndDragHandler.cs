// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler: the host's input sends it (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
