// Stand-in for Unity's UnityEngine.RangeAttribute (engine stand-in, see README).
namespace UnityEngine
{
	public class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
