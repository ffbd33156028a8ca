// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (the Transform shortcuts and DOKill), see README.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// Kills the tweens playing on their own whose target is this object; with complete, they first jump to their end.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTweenComponent.KillTarget(target, complete);
		}

		/// <summary>
		/// snapping is ignored in every shortcut here that takes it, DOLocalJump included; in
		/// DOTween, true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration,
				() => from = target.position,
				t => target.position = Tweener.Lerp(from, endValue, t));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration,
				() => from = target.localPosition,
				t => target.localPosition = Tweener.Lerp(from, endValue, t));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0;
			return new Tweener(target, duration,
				() => from = target.localPosition.x,
				t =>
				{
					Vector3 p = target.localPosition;
					p.x = Tweener.Lerp(from, endValue, t);
					target.localPosition = p;
				});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0;
			return new Tweener(target, duration,
				() => from = target.localPosition.y,
				t =>
				{
					Vector3 p = target.localPosition;
					p.y = Tweener.Lerp(from, endValue, t);
					target.localPosition = p;
				});
		}

		// A jump arc (numJumps parabolas of height jumpPower) over a straight move ending exactly at endValue.
		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			if (numJumps < 1) numJumps = 1;
			Vector3 from = Vector3.zero;
			Tweener jump = new Tweener(target, duration,
				() => from = target.localPosition,
				t =>
				{
					Vector3 p = Tweener.Lerp(from, endValue, t);
					float phase = t * numJumps;
					phase -= Mathf.FloorToInt(phase);
					if (t < 1) p.y += jumpPower * 4 * phase * (1 - phase);
					target.localPosition = p;
				});
			jump.m_ease = Ease.Linear;
			Sequence s = DOTween.Sequence();
			s.m_target = target;
			s.m_ease = Ease.OutQuad;
			return s.Append(jump);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration,
				() => from = target.localScale,
				t => target.localScale = Tweener.Lerp(from, endValue, t));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Euler angles, the shortest way round on each axis.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			return new Tweener(target, duration,
				() =>
				{
					from = target.localEulerAngles;
					change = Tweener.AngleChange(from, endValue);
				},
				t => target.localEulerAngles = t == 1 ? endValue : from + change * t);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			return new Tweener(target, duration,
				() =>
				{
					from = target.eulerAngles;
					change = Tweener.AngleChange(from, endValue);
				},
				t => target.eulerAngles = t == 1 ? endValue : from + change * t);
		}

		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			Quaternion from = Quaternion.identity;
			return new Tweener(target, duration,
				() => from = target.rotation,
				t => target.rotation = t == 1 ? endValue : Quaternion.Slerp(from, endValue, t));
		}
	}
}
