// Stand-in for Unity's UnityEngine.HideInInspector (engine stand-in, see README).
namespace UnityEngine
{
	public class HideInInspector : System.Attribute
	{
		
	}
}
