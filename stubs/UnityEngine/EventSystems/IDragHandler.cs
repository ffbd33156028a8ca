// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler: the host's input sends it (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
