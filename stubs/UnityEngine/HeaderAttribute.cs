// Stand-in for Unity's UnityEngine.HeaderAttribute (engine stand-in, see README).
namespace UnityEngine
{
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}
}
