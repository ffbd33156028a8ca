// Stand-in for DOTween's easing maths (DG.Tweening.Core.Easing.EaseManager): the curve of each Ease, see README.
using System;

namespace DG.Tweening
{
	internal static class EaseManager
	{
		const float Overshoot = 1.70158f;

		// The eased fraction for a time fraction t: exactly 0 at the start and exactly 1 at the end.
		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
				case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
				case Ease.OutBack: return 1 + Back(t - 1, Overshoot);
				case Ease.InOutBack: return InOutBack(t);
				case Ease.OutBounce: return OutBounce(t);
				// Eases not listed fall back to linear in this stub; DOTween gives each Ease its
				// own curve.
				default: return t;
			}
		}

		// u in [-1, 0]: the tail of an ease-out back curve
		static float Back(float u, float s)
		{
			return u * u * ((s + 1) * u + s);
		}

		static float InOutBack(float t)
		{
			float s = Overshoot * 1.525f;
			float u = t * 2;
			if (u < 1) return 0.5f * (u * u * ((s + 1) * u - s));
			u -= 2;
			return 0.5f * (u * u * ((s + 1) * u + s) + 2);
		}

		static float OutBounce(float t)
		{
			const float k = 7.5625f;
			if (t < 1 / 2.75f) return k * t * t;
			if (t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return k * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return k * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return k * t * t + 0.984375f;
		}
	}
}
