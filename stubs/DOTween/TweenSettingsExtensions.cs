// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (ease, delay, loops, callbacks, building sequences), see README.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_ease = ease;
			return t;
		}

		// Set before the tween starts, as in DOTween.
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (!t.m_started && t.m_owner == null) t.m_delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, t.m_loopType);
		}

		// -1 (any negative) loops forever; 0 is one loop. Set before the tween starts, as in DOTween.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t.m_started || t.m_owner != null) return t;
			t.m_loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			t.m_loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onComplete = action;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			t.m_autoKill = autoKillOnCompletion;
			return t;
		}

		// After everything in the sequence so far.
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(s.m_duration, t);
			return s;
		}

		// Alongside the tween appended (or joined) last.
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Insert(s.LastInsert, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.AddInterval(interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AddCallback(callback);
			return s;
		}
	}
}
