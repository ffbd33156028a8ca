// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler: the host's input sends it (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
