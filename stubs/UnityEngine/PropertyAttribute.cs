// Stand-in for Unity's UnityEngine.PropertyAttribute (engine stand-in, see README).
namespace UnityEngine
{
	public abstract class PropertyAttribute : System.Attribute
	{
		
	}
}
