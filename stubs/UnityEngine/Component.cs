// Stand-in for Unity's UnityEngine.Component (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		// lifecycle state kept by the host
		internal bool m_awoken;
		internal bool m_pending;
		internal bool m_started;
		internal bool m_enableCalled;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go != null ? m_go.m_transform : null; } }

		public override string name
		{
			get { return m_go != null ? m_go.name : base.name; }
			set { if (m_go != null) m_go.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return m_go.tag; }
			set { m_go.tag = value; }
		}

		public bool CompareTag(string t) { return m_go.CompareTag(t); }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.m_go.activeInHierarchy) return;
			list.AddRange(t.m_go.GetComponents<T>());
			foreach (Transform child in t.m_children.ToArray()) Collect(child, includeInactive, list);
		}

		/// <summary>
		/// Inactive objects up the chain are searched here too, while Unity's GetComponentInParent
		/// skips inactive GameObjects unless includeInactive is true.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_parent)
			{
				T c = t.m_go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}
}
