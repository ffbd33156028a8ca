// Stand-in for Unity's UnityEngine.SerializeField (engine stand-in, see README).
namespace UnityEngine
{
	public class SerializeField : System.Attribute
	{
		
	}
}
