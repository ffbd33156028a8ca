// Stand-in for DOTween's DG.Tweening.LoopType (how a looping tween starts its next loop), see README.
namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo
	}
}
