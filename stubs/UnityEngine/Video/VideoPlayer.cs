// Stand-in for Unity's UnityEngine.Video namespace, which RateUsPopUp imports and uses nothing from (engine stand-in, see README).
namespace UnityEngine.Video
{
	public sealed class VideoPlayer : Behaviour
	{
	}
}
