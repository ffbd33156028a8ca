// Stand-in for Unity's UnityEngine.TextureFormat (engine stand-in, see README).
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5, RGBA32 = 4, RGB24 = 3
	}
}
