// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
