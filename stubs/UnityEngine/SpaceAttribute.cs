// Stand-in for Unity's UnityEngine.SpaceAttribute (engine stand-in, see README).
namespace UnityEngine
{
	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute() { }
	}
}
