// Stand-in for DOTween's DG.Tweening.DOTweenModuleUI (RectTransform anchored position and Graphic fade shortcuts), see README.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		/// <summary>
		/// snapping is ignored here; in DOTween, true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 from = Vector2.zero;
			return new Tweener(target, duration,
				() => from = target.anchoredPosition,
				t => target.anchoredPosition = Tweener.Lerp(from, endValue, t));
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0;
			return new Tweener(target, duration,
				() => from = target.anchoredPosition.x,
				t => target.anchoredPosition = new Vector2(Tweener.Lerp(from, endValue, t), target.anchoredPosition.y));
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0;
			return new Tweener(target, duration,
				() => from = target.anchoredPosition.y,
				t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Tweener.Lerp(from, endValue, t)));
		}

		// The alpha of the graphic's colour (Image, Text, ...).
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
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
