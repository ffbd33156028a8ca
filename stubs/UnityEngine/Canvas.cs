// Stand-in for Unity's UnityEngine.Canvas: sorting order decides which UI lies on top (engine stand-in, see README).
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}
