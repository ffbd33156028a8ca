// Stand-in for DOTween's DG.Tweening.TweenExtensions (play, pause, restart, kill, WaitForCompletion), see README.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t.m_active) t.m_playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			t.m_playing = false;
			return t;
		}

		// Back to the start values and plays again (from the delay too, unless told otherwise).
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
		{
			t.DoRestart(includeDelay, changeDelayTo);
		}

		// With complete, it first jumps to the end values and fires OnComplete (not for infinite loops, as in DOTween).
		// A null tween is let be, as in DOTween.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null) return;
			t.DoKill(complete);
		}

		// A coroutine on the tween manager that ends when the tween completes or is killed.
		public static YieldInstruction WaitForCompletion(this Tween t)
		{
			return DOTweenComponent.Instance.StartCoroutine(WaitFor(t));
		}

		static IEnumerator WaitFor(Tween t)
		{
			while (t.m_active && !t.IsComplete) yield return null;
		}
	}
}
