// Stand-in for DOTween's DG.Tweening.DOTweenModuleSprite (the SpriteRenderer fade shortcut), see README.
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenModuleSprite
	{
		// The alpha of the renderer's colour.
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			float from = 0;
			return new Tweener(target, duration,
				() => from = target.color.a,
				t =>
				{
					Color c = target.color;
					c.a = Tweener.Lerp(from, endValue, t);
					target.color = c;
				});
		}
	}
}
