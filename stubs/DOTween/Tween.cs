// Stand-in for DOTween's DG.Tweening.Tween (the base of Tweener and Sequence: time, delay, loops, ease, callbacks, kill), see README.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		const float Epsilon = 0.0001f;

		internal UnityEngine.Object m_target;
		internal float m_duration;
		internal int m_loops = 1;
		internal LoopType m_loopType;
		internal Ease m_ease;
		internal float m_delay;
		internal float m_delayElapsed;
		internal bool m_autoKill = true;
		internal TweenCallback m_onComplete;

		internal bool m_active = true;
		internal bool m_playing = true;
		internal bool m_started;
		internal bool m_completeFired;
		internal bool m_completing;
		internal bool m_lost;
		internal float m_position;
		internal Sequence m_owner;

		// the length of all loops, delay excluded
		internal float FullDuration { get { return m_loops < 0 ? float.PositiveInfinity : m_duration * m_loops; } }

		internal bool IsComplete { get { return m_loops >= 0 && m_position >= FullDuration; } }

		internal Tween Root
		{
			get
			{
				Tween t = this;
				while (t.m_owner != null) t = t.m_owner;
				return t;
			}
		}

		// killed without completing, or its target is gone: a sequence stops running its children
		internal bool Stopped { get { return m_lost || (!m_active && !m_completing); } }

		// The manager's frame step for a tween that plays on its own.
		internal void Update(float dt)
		{
			if (!m_active || !m_playing) return;
			if (!ReferenceEquals(m_target, null) && !m_target)
			{
				m_active = false;
				return;
			}
			if (m_delayElapsed < m_delay)
			{
				m_delayElapsed += dt;
				if (m_delayElapsed < m_delay) return;
				dt = m_delayElapsed - m_delay;
				m_delayElapsed = m_delay;
			}
			Goto(m_position + dt);
			if (m_lost)
			{
				m_active = false;
				return;
			}
			if (m_active && IsComplete)
			{
				if (m_autoKill) m_active = false;
				else m_playing = false;
			}
		}

		// Moves the tween to a time on its own timeline (loops included, delay not) and fires OnComplete when it arrives at the end.
		internal void Goto(float to)
		{
			float full = FullDuration;
			if (to > full - Epsilon) to = full;
			if (to < 0) to = 0;
			if (!m_started)
			{
				m_started = true;
				Startup();
			}
			m_position = to;
			Render(to);
			if (Root.m_lost) return;
			if (to < full)
			{
				m_completeFired = false;
			}
			else if (!m_completeFired)
			{
				m_completeFired = true;
				Fire(m_onComplete);
			}
		}

		// Splits a time into the loop it falls in and the time within that loop; the very end belongs to the last loop.
		internal void Split(float position, out int loop, out float local)
		{
			if (m_duration <= 0)
			{
				loop = m_loops > 0 ? m_loops - 1 : 0;
				local = 0;
				return;
			}
			if (m_loops >= 0 && position >= FullDuration)
			{
				loop = m_loops - 1;
				local = m_duration;
				return;
			}
			loop = (int)Math.Floor(position / m_duration);
			local = position - loop * m_duration;
		}

		// The time fraction within a loop, run backwards on the odd loops of a yoyo.
		internal float Fraction(int loop, float local)
		{
			float t = m_duration > 0 ? local / m_duration : 1;
			if (m_loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
			return t;
		}

		// Captures the start values: the first time the tween actually runs.
		internal abstract void Startup();

		internal abstract void Render(float position);

		// Back to the start values, at time 0.
		internal abstract void Rewind();

		internal void DoKill(bool complete)
		{
			if (!m_active || m_owner != null) return;
			m_active = false;
			if (!complete || m_loops < 0 || IsComplete) return;
			m_completing = true;
			try
			{
				Goto(FullDuration);
			}
			finally
			{
				m_completing = false;
			}
		}

		internal void DoRestart(bool includeDelay, float changeDelayTo)
		{
			if (!m_active) return;
			if (changeDelayTo >= 0) m_delay = changeDelayTo;
			Rewind();
			m_delayElapsed = includeDelay ? 0 : m_delay;
			m_playing = true;
		}

		// Runs a callback; an exception in it is reported and the tweens go on.
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null) return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.ToString());
			}
		}
	}
}
