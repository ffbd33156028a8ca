// Stand-in for Unity's UnityEngine.RenderTextureFormat (engine stand-in, see README).
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}
}
