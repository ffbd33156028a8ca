// Stand-in for DOTween's DG.Tweening.TweenCallback (the callback of OnComplete and AppendCallback), see README.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
