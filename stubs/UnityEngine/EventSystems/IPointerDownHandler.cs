// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler: the host's input sends it (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
