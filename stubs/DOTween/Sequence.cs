// Stand-in for DOTween's DG.Tweening.Sequence (tweens and callbacks on one timeline, looping as a whole), see README.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		// a child tween or a callback, at a time on the sequence's timeline
		sealed class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> m_items = new List<Item>();
		float m_lastInsert;
		// the time the children were last run to in the current loop; -1 before its start
		float m_cursor = -1;
		int m_loop;

		internal Sequence()
		{
			m_ease = Ease.Linear;
			DOTweenComponent.Add(this);
		}

		internal void Insert(float at, Tween t)
		{
			DOTweenComponent.Remove(t);
			t.m_owner = this;
			if (t.m_loops < 0) t.m_loops = 1;
			at += t.m_delay;
			m_items.Add(new Item { at = at, tween = t });
			m_lastInsert = at - t.m_delay;
			m_duration = Math.Max(m_duration, at + t.FullDuration);
		}

		internal void AddInterval(float interval)
		{
			m_duration += interval;
		}

		internal void AddCallback(TweenCallback callback)
		{
			m_items.Add(new Item { at = m_duration, callback = callback });
		}

		internal float LastInsert { get { return m_lastInsert; } }

		internal override void Startup()
		{
		}

		internal override void Render(float position)
		{
			int loop;
			float local;
			Split(position, out loop, out local);
			if (loop < m_loop)
			{
				RewindChildren();
				m_loop = loop;
			}
			while (m_loop < loop)
			{
				RunTo(Map(m_loop, m_duration));
				if (Root.Stopped) return;
				m_loop++;
				if (m_loopType == LoopType.Restart) RewindChildren();
			}
			RunTo(Map(loop, local));
		}

		// the sequence's own ease works on its time
		float Map(int loop, float local)
		{
			return m_duration * EaseManager.Evaluate(m_ease, Fraction(loop, local));
		}

		// Runs the children from the cursor to a time: those it passes or reaches go to their time, callbacks passed fire.
		// Completing (Kill(true)) jumps without the callbacks, as DOTween does.
		void RunTo(float target)
		{
			Tween root = Root;
			bool callbacks = !root.m_completing;
			float from = m_cursor;
			m_cursor = target;
			if (target >= from)
			{
				foreach (Item item in m_items)
				{
					if (item.tween == null)
					{
						if (callbacks && from < item.at && item.at <= target) Fire(item.callback);
					}
					else if (target >= item.at && from <= item.at + item.tween.FullDuration)
					{
						item.tween.Goto(target - item.at);
					}
					if (root.Stopped) return;
				}
			}
			else
			{
				for (int i = m_items.Count - 1; i >= 0; i--)
				{
					Item item = m_items[i];
					if (item.tween == null)
					{
						if (callbacks && target < item.at && item.at <= from) Fire(item.callback);
					}
					else if (from >= item.at && target <= item.at + item.tween.FullDuration)
					{
						item.tween.Goto(Math.Max(0, target - item.at));
					}
					if (root.Stopped) return;
				}
			}
		}

		void RewindChildren()
		{
			for (int i = m_items.Count - 1; i >= 0; i--)
			{
				Tween t = m_items[i].tween;
				if (t != null) t.Rewind();
			}
			m_cursor = -1;
		}

		internal override void Rewind()
		{
			RewindChildren();
			m_loop = 0;
			m_position = 0;
			m_completeFired = false;
		}
	}
}
