// Stand-in for Unity's UnityEngine.Mesh: state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
	}
}
