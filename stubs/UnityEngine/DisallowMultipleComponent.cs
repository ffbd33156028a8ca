// Stand-in for Unity's UnityEngine.DisallowMultipleComponent (engine stand-in, see README).
namespace UnityEngine
{
	public class DisallowMultipleComponent : System.Attribute
	{
		
	}
}
