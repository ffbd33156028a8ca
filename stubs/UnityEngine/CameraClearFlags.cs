// Stand-in for Unity's UnityEngine.CameraClearFlags (engine stand-in, see README).
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}
}
