// Stand-in for DOTween's DG.Tweening.Tweener (a tween of one value from its start to an end value along the ease), see README.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public sealed class Tweener : Tween
	{
		readonly Action m_startup;
		readonly Action<float> m_apply;

		// startup captures the start value; apply sets the value for an eased fraction (0 = start, 1 = end).
		internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
		{
			m_target = target;
			m_duration = duration;
			m_ease = Ease.OutQuad;
			m_startup = startup;
			m_apply = apply;
			DOTweenComponent.Add(this);
		}

		internal override void Startup()
		{
			if (TargetGone()) return;
			m_startup();
		}

		internal override void Render(float position)
		{
			if (TargetGone()) return;
			int loop;
			float local;
			Split(position, out loop, out local);
			m_apply(EaseManager.Evaluate(m_ease, Fraction(loop, local)));
		}

		internal override void Rewind()
		{
			if (m_started && !TargetGone()) m_apply(0);
			m_position = 0;
			m_completeFired = false;
		}

		// A destroyed target stops the tween (and the sequence holding it) silently.
		bool TargetGone()
		{
			if (ReferenceEquals(m_target, null) || m_target) return false;
			Root.m_lost = true;
			return true;
		}

		// ---- value helpers for the shortcuts: exactly the end value at the end ----

		internal static float Lerp(float a, float b, float t)
		{
			return t == 1 ? b : a + (b - a) * t;
		}

		internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return t == 1 ? b : a + (b - a) * t;
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return t == 1 ? b : a + (b - a) * t;
		}

		// The shortest turn on each axis from one set of euler angles to another.
		internal static Vector3 AngleChange(Vector3 from, Vector3 to)
		{
			return new Vector3(Turn(to.x - from.x), Turn(to.y - from.y), Turn(to.z - from.z));
		}

		static float Turn(float d)
		{
			d %= 360;
			if (d > 180) d -= 360;
			if (d < -180) d += 360;
			return d;
		}
	}
}
