// Stand-in for Unity's UnityEngine.TextureWrapMode (engine stand-in, see README).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0, Clamp = 1
	}
}
