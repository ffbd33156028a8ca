// Stand-in for Unity's UnityEngine.SpriteMeshType (engine stand-in, see README).
namespace UnityEngine
{
	public enum SpriteMeshType
	{
		FullRect = 0, Tight = 1
	}
}
