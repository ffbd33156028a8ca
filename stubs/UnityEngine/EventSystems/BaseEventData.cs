// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}
}
