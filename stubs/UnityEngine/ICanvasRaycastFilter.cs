// Stand-in for Unity's UnityEngine.ICanvasRaycastFilter (engine stand-in, see README).
namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
