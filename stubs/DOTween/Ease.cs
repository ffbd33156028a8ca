// Stand-in for DOTween's DG.Tweening.Ease (the eases the game uses), see README.
namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		OutCubic,
		OutQuart,
		InBack,
		OutBack,
		InOutBack,
		OutBounce
	}
}
