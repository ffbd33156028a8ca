// Stand-in for Unity's UnityEngine.GameObject: components, activation, tags and layers (engine stand-in, see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal string m_prefabPath;
		string m_tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_isAsset = Host.s_assetMode;
			m_transform = new Transform();
			Attach(m_transform);
			Host.RegisterObject(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.m_go.activeInHierarchy;
			}
		}

		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings, while Unity
		/// rejects tags that are not defined in its tag manager.
		/// </summary>
		public string tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public bool CompareTag(string t) { return m_tag == t; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			Host.OnActiveChanged(this, before);
		}

		internal void Attach(Component c)
		{
			c.m_go = this;
			c.m_isAsset = m_isAsset;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			if (typeof(RectTransform).IsAssignableFrom(type))
			{
				return UseRectTransform();
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			SerializedDefaults.SetDefaults(c);
			Attach(c);
			Host.OnComponentAdded(c);
			return c;
		}

		// UI components live on a RectTransform, as in Unity.
		RectTransform UseRectTransform()
		{
			RectTransform rt = m_transform as RectTransform;
			if (rt != null) return rt;
			Transform old = m_transform;
			rt = new RectTransform();
			rt.m_go = this;
			rt.m_isAsset = m_isAsset;
			rt.m_localPosition = old.m_localPosition;
			rt.m_localRotation = old.m_localRotation;
			rt.m_localScale = old.m_localScale;
			rt.m_parent = old.m_parent;
			if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
			foreach (Transform child in old.m_children)
			{
				child.m_parent = rt;
				rt.m_children.Add(child);
			}
			m_components[m_components.IndexOf(old)] = rt;
			old.m_destroyed = true;
			m_transform = rt;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null) { Host.SendMessage(this, methodName, value); }

		/// <summary>
		/// An unmatched tag gives null here, while Unity throws for a tag that is not defined in
		/// its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.AllObjects())
			{
				if (go.m_tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}
	}
}
