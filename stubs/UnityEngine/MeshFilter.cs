// Stand-in for Unity's UnityEngine.MeshFilter: state only (engine stand-in, see README).
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
