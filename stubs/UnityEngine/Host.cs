// The host's side of the engine stand-in: what Unity's player does around the scripts (object registry, lifecycle
// messages, frames, coroutines, Invoke, Destroy, scenes and prefabs). The player and the tests are its only users.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		public const float FrameTime = 1f / 60f;

		internal static bool s_assetMode;
		static int s_buildDepth;
		static readonly List<Component> s_pending = new List<Component>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> s_destroys = new List<DestroyEntry>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }
		class DestroyEntry { public Object obj; public float time; }

		// ---- output ----

		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Lines = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Output != null) Output(line);
		}

		internal static void Error(string line)
		{
			Errors.Add(line);
			Print(line);
		}

		// ---- registry and lifecycle ----

		internal static void RegisterObject(GameObject go)
		{
			if (!go.m_isAsset) s_objects.Add(go);
		}

		internal static List<GameObject> AllObjects()
		{
			s_objects.RemoveAll(o => o.m_destroyed);
			return new List<GameObject>(s_objects);
		}

		public static List<GameObject> Roots()
		{
			return AllObjects().FindAll(o => o.m_transform.m_parent == null);
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in s_components)
			{
				T t = c as T;
				if (t != null && !c.m_destroyed) list.Add(t);
			}
			return list;
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c.m_isAsset) return;
			s_components.Add(c);
			if (s_buildDepth > 0)
			{
				c.m_pending = true;
				s_pending.Add(c);
			}
			else if (c.m_go.activeInHierarchy)
			{
				Awake(c);
				Enable(c);
			}
		}

		// Runs a scene or prefab build: as when Unity loads one, every object and field is in place before any Awake.
		public static void Build(Action build)
		{
			s_buildDepth++;
			try
			{
				build();
			}
			finally
			{
				s_buildDepth--;
				if (s_buildDepth == 0) FlushPending();
			}
		}

		static void FlushPending()
		{
			Component[] list = s_pending.ToArray();
			s_pending.Clear();
			foreach (Component c in list) c.m_pending = false;
			foreach (Component c in list)
			{
				if (c.m_destroyed || c.m_awoken || !c.m_go.activeInHierarchy) continue;
				Awake(c);
				Enable(c);
			}
		}

		static void Awake(Component c)
		{
			c.m_awoken = true;
			Call(c, "Awake");
		}

		static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !b.enabled || c.m_enableCalled || c.m_destroyed) return;
			c.m_enableCalled = true;
			Call(c, "OnEnable");
		}

		static void Disable(Component c)
		{
			if (!c.m_enableCalled) return;
			c.m_enableCalled = false;
			Call(c, "OnDisable");
		}

		internal static void OnActiveChanged(GameObject go, bool before)
		{
			if (go.m_isAsset || go.activeInHierarchy == before) return;
			if (before) Deactivate(go.m_transform);
			else Activate(go.m_transform);
		}

		static void Activate(Transform t)
		{
			if (!t.m_go.activeInHierarchy) return;
			foreach (Component c in t.m_go.m_components.ToArray())
			{
				if (c.m_pending || c.m_destroyed) continue;
				if (!c.m_awoken) Awake(c);
				Enable(c);
			}
			foreach (Transform child in t.m_children.ToArray()) Activate(child);
		}

		static void Deactivate(Transform t)
		{
			foreach (Component c in t.m_go.m_components.ToArray())
			{
				Disable(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) StopCoroutines(mb);
			}
			foreach (Transform child in t.m_children.ToArray())
			{
				if (child.m_go.m_activeSelf) Deactivate(child);
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b.m_isAsset || b.m_pending || !b.m_awoken || !b.m_go.activeInHierarchy) return;
			if (b.enabled) Enable(b);
			else Disable(b);
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		// the one-argument overload that takes the value
		static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			}
			return null;
		}

		static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException, target, m.Name);
				return null;
			}
		}

		internal static void ReportException(Exception e, Object context, string where)
		{
			Error("[error] " + e.GetType().Name + " in " + (context != null ? context.GetType().Name : "?") + "." + where + ": " + e.Message + "\n" + e.StackTrace);
		}

		static void Call(Component c, string message)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m == null) return;
			object result = Invoke(c, m, null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine);
		}

		/// <summary>
		/// A method that no component defines is passed over silently, where Unity's SendMessage
		/// with its default RequireReceiver option logs an error.
		/// </summary>
		internal static void SendMessage(GameObject go, string name, object value)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value);
				if (m != null)
				{
					Invoke(c, m, new object[] { value });
					continue;
				}
				m = FindMethod(c.GetType(), name, 0);
				if (m != null) Invoke(c, m, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.m_go == null || !owner.m_go.activeInHierarchy)
			{
				Error("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_root = routine;
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0)
				{
					c.m_done = true;
					return;
				}
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					ReportException(e, c.m_owner, "coroutine");
					c.m_done = true;
					return;
				}
				if (!more)
				{
					c.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					c.m_stack.Push((IEnumerator)y);
					continue;
				}
				c.m_wait = y;
				c.m_waitFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) c.m_waitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object y = c.m_wait;
			if (y is WaitForSeconds) return Time.frameCount > c.m_waitFrame && Time.time >= c.m_waitUntil - 0.0001f;
			if (y is Coroutine) return ((Coroutine)y).m_done;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			return Time.frameCount > c.m_waitFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (!c.m_owner || !c.m_owner.m_go.activeInHierarchy)
				{
					c.m_done = true;
					continue;
				}
				bool atEnd = c.m_wait is WaitForEndOfFrame;
				if (endOfFrame ? atEnd : !atEnd && Ready(c)) Advance(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner == owner && c.m_root == routine) c.m_done = true;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (ReferenceEquals(c.m_owner, owner)) c.m_done = true;
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!e.owner)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (e.time > Time.time + 0.0001f || !s_invokes.Contains(e)) continue;
				if (e.repeat > 0) e.time += e.repeat;
				else s_invokes.Remove(e);
				MethodInfo m = FindMethod(e.owner.GetType(), e.method, 0);
				if (m != null) Invoke(e.owner, m, null);
				else Error("[error] Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.m_isAsset)
			{
				Error("[error] Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			s_destroys.Add(new DestroyEntry { obj = obj, time = Time.time + t });
		}

		static void RunDestroys()
		{
			foreach (DestroyEntry e in s_destroys.ToArray())
			{
				if (e.time > Time.time + 0.0001f) continue;
				s_destroys.Remove(e);
				DestroyNow(e.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go.m_transform);
				CallDestroy(go.m_transform);
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				MarkDestroyed(go.m_transform);
			}
			else if (c is Transform)
			{
				Error("[error] Destroying the transform component is not allowed.");
			}
			else if (c != null)
			{
				if (c.m_go.activeInHierarchy) Disable(c);
				if (c.m_awoken) Call(c, "OnDestroy");
				c.m_go.m_components.Remove(c);
				c.m_destroyed = true;
				Forget(c);
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		static void CallDestroy(Transform t)
		{
			foreach (Component c in t.m_go.m_components.ToArray())
			{
				if (c.m_awoken) Call(c, "OnDestroy");
			}
			foreach (Transform child in t.m_children.ToArray()) CallDestroy(child);
		}

		static void MarkDestroyed(Transform t)
		{
			foreach (Transform child in t.m_children.ToArray()) MarkDestroyed(child);
			foreach (Component c in t.m_go.m_components)
			{
				c.m_destroyed = true;
				Forget(c);
			}
			t.m_go.m_destroyed = true;
		}

		static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb);
			CancelInvoke(mb, null);
		}

		// ---- frames ----

		public static bool QuitRequested { get; internal set; }

		public static void Step()
		{
			// Every step advances time by one sixtieth of a second, however much wall-clock time
			// passed, where Unity's player measures real frame time; 60 Steps make Time.time about
			// 1.
			Time.s_deltaTime = FrameTime;
			Time.s_time += FrameTime;
			Time.s_frameCount++;
			LoadPendingScene();
			// Only Start, Update and LateUpdate are sent each frame; no FixedUpdate, physics
			// callbacks or rendering run, unlike Unity's player loop.
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (mb.m_destroyed || mb.m_started || !mb.m_awoken || !mb.isActiveAndEnabled) continue;
				mb.m_started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
			}
			RunInvokes();
			RunCoroutines(false);
			RunAnimatorEvents();
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();
			s_components.RemoveAll(c => c.m_destroyed);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}
	}
}
