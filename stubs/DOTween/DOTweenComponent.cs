// Stand-in for DOTween's hidden update component (DG.Tweening.Core.DOTweenComponent): advances the playing tweens each frame, see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent s_instance;
		// the frame the manager was made or last updated in
		static int s_frame;
		// the tweens that play on their own (not the children of sequences)
		static readonly List<Tween> s_tweens = new List<Tween>();

		// The manager of this run, or null. Host.Reset destroys every object, and an object made while it tears
		// the scene down is dropped by the host and never updated: either way the old run's tweens go too.
		static DOTweenComponent Current()
		{
			if (ReferenceEquals(s_instance, null)) return null;
			int frame = Time.frameCount;
			if (!s_instance || frame < s_frame || frame > s_frame + 1)
			{
				s_instance = null;
				s_tweens.Clear();
			}
			return s_instance;
		}

		internal static DOTweenComponent Instance { get { return Current() ?? Create(); } }

		static DOTweenComponent Create()
		{
			s_tweens.Clear();
			GameObject go = new GameObject("[DOTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_instance = go.AddComponent<DOTweenComponent>();
			s_frame = Time.frameCount;
			return s_instance;
		}

		internal static void Add(Tween t)
		{
			if (Current() == null) Create();
			s_tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			s_tweens.Remove(t);
		}

		// DOKill: kills the tweens playing on their own whose target is this object.
		internal static int KillTarget(UnityEngine.Object target, bool complete)
		{
			if (Current() == null) return 0;
			int count = 0;
			foreach (Tween t in s_tweens.ToArray())
			{
				if (!t.m_active || !ReferenceEquals(t.m_target, target)) continue;
				t.DoKill(complete);
				count++;
			}
			return count;
		}

		void Update()
		{
			if (s_instance != this) return;
			s_frame = Time.frameCount;
			float dt = Time.deltaTime;
			foreach (Tween t in s_tweens.ToArray())
			{
				try
				{
					t.Update(dt);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError(e.ToString());
					t.m_active = false;
				}
			}
			s_tweens.RemoveAll(t => !t.m_active);
		}
	}
}
