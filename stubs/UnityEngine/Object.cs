// Stand-in for Unity's UnityEngine.Object: names, Unity's null for destroyed objects, Destroy, Instantiate of prefabs (engine stand-in, see README).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		internal bool m_isAsset;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			if (obj.m_isAsset && !allowDestroyingAssets)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// On a child this marks its root, where Unity warns that DontDestroyOnLoad only works
			// for root GameObjects.
			if (go) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.Live<Component>().FindAll(c => c is T && ((c as Behaviour) == null || ((Behaviour)c).isActiveAndEnabled) && c.gameObject.activeInHierarchy).ConvertAll(c => (T)(object)c).ToArray();
		}

		// Only prefabs (what Resources.Load gives for a registered prefab) are instantiated in this game:
		// the copy is a fresh build of that prefab.
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Host.InstantiatePrefab(original);
		}
	}
}
