// Stand-in for DOTween's DG.Tweening.DOTween (the static entry point: DOTween.Sequence()), see README.
namespace DG.Tweening
{
	public static class DOTween
	{
		// A new empty sequence; it plays on its own from the next frame.
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}
}
