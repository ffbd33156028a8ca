// The host's input: taps, drags and keys turned into Input state and EventSystem pointer events, as Unity's
// input module sends them; and finding objects by path (engine stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Host
	{
		const float DragThreshold = 10f;
		const float MaxStepPixels = 16f;

		// ---- paths ----

		// A path from a scene root ("Canvas/btnPlay") or from below a root ("btnPlay"); "(Clone)" may be left out.
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			List<GameObject> roots = Roots();
			roots.Sort((a, b) => b.activeInHierarchy.CompareTo(a.activeInHierarchy));
			foreach (GameObject root in roots)
			{
				if (Matches(root, parts[0]))
				{
					GameObject found = Descend(root.m_transform, parts, 1);
					if (found != null) return found;
				}
			}
			foreach (GameObject root in roots)
			{
				GameObject found = Descend(root.m_transform, parts, 0);
				if (found != null) return found;
			}
			return null;
		}

		static bool Matches(GameObject go, string name) { return go.name == name || go.name == name + "(Clone)"; }

		static GameObject Descend(Transform t, string[] parts, int index)
		{
			if (index == parts.Length) return t.m_go;
			GameObject inactive = null;
			foreach (Transform c in t.m_children)
			{
				if (!Matches(c.m_go, parts[index])) continue;
				GameObject found = Descend(c, parts, index + 1);
				if (found != null && found.activeInHierarchy) return found;
				if (found != null && inactive == null) inactive = found;
			}
			return inactive;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.m_transform.m_parent; t != null; t = t.m_parent) path = t.m_go.name + "/" + path;
			return path;
		}

		// ---- geometry ----

		public static Vector2 ScreenPoint(Vector3 world)
		{
			Camera cam = Camera.main;
			if (cam != null) return cam.WorldToScreenPoint(world);
			return new Vector2(world.x * 100 + Screen.width / 2f, world.y * 100 + Screen.height / 2f);
		}

		public static Vector3 WorldPoint(Vector2 screen)
		{
			Camera cam = Camera.main;
			if (cam != null)
			{
				Vector3 w = cam.ScreenToWorldPoint(screen);
				return new Vector3(w.x, w.y, 0);
			}
			return new Vector3((screen.x - Screen.width / 2f) / 100, (screen.y - Screen.height / 2f) / 100, 0);
		}

		// the centre of what is seen of the object
		public static Vector3 Centre(GameObject go)
		{
			RectTransform rt = go.m_transform as RectTransform;
			if (rt != null) return rt.TransformPoint(rt.rect.center);
			return go.m_transform.position;
		}

		// the world area of the object: its colliders, else its renderer, else its rectangle
		public static Bounds Area(GameObject go)
		{
			foreach (Collider2D col in go.GetComponentsInChildren<Collider2D>(true))
			{
				return col.bounds;
			}
			Renderer r = go.GetComponent<Renderer>();
			if (r != null) return r.bounds;
			RectTransform rt = go.m_transform as RectTransform;
			if (rt != null)
			{
				Rect wr = rt.WorldRect();
				return new Bounds(new Vector3(wr.center.x, wr.center.y, 0), new Vector3(wr.width, wr.height, 0));
			}
			return new Bounds(go.m_transform.position, Vector3.zero);
		}

		// ---- hits ----

		static Canvas CanvasOf(GameObject go)
		{
			return go.GetComponentInParent<Canvas>();
		}

		// What a touch on the object reaches: the object, or what lies over it, or nothing.
		public static GameObject HitTest(GameObject target)
		{
			if (!target.activeInHierarchy) return null;
			Graphic g = target.GetComponent<Graphic>();
			if (g != null && (!g.raycastTarget || !g.enabled)) return null;
			Vector2 sp = ScreenPoint(Centre(target));
			for (Transform t = target.m_transform; t != null; t = t.m_parent)
			{
				foreach (ICanvasRaycastFilter f in t.m_go.GetComponents<ICanvasRaycastFilter>())
				{
					if (!f.IsRaycastLocationValid(sp, Camera.main)) return null;
				}
			}
			Canvas own = CanvasOf(target);
			int order = own != null ? own.sortingOrder : int.MinValue;
			List<Graphic> drawn = own != null ? DrawOrder(own.transform) : new List<Graphic>();
			int after = drawn.FindLastIndex(g2 => g2.transform.IsChildOf(target.m_transform) || target.m_transform.IsChildOf(g2.transform));
			Vector3 wp = Centre(target);
			foreach (Graphic other in Live<Graphic>())
			{
				if (!other.raycastTarget || !other.isActiveAndEnabled) continue;
				Transform ot = other.transform;
				if (target.m_transform.IsChildOf(ot) || ot.IsChildOf(target.m_transform)) continue;
				Canvas oc = CanvasOf(other.gameObject);
				if (oc == null) continue;
				// over the target: a canvas drawn later, or later in the same canvas
				bool over = oc == own ? drawn.IndexOf(other) > after : oc.sortingOrder > order;
				if (over && ((RectTransform)ot).WorldRect().Contains(new Vector2(wp.x, wp.y))) return other.gameObject;
			}
			return target;
		}

		// the graphics of a canvas in the order they are drawn
		static List<Graphic> DrawOrder(Transform t)
		{
			List<Graphic> list = new List<Graphic>();
			if (t.m_go.activeInHierarchy)
			{
				list.AddRange(t.m_go.GetComponents<Graphic>());
				foreach (Transform child in t.m_children) list.AddRange(DrawOrder(child));
			}
			return list;
		}

		static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
		{
			for (Transform t = go != null ? go.m_transform : null; t != null; t = t.m_parent)
			{
				foreach (Component c in t.m_go.m_components)
				{
					Behaviour b = c as Behaviour;
					if (c is T && (b == null || b.isActiveAndEnabled)) return t.m_go;
				}
			}
			return null;
		}

		static void Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
		{
			if (go == null) return;
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (!(c is T) || c.m_destroyed || (b != null && !b.isActiveAndEnabled)) continue;
				try
				{
					call((T)(object)c);
				}
				catch (Exception e)
				{
					ReportException(e, c, typeof(T).Name);
				}
			}
		}

		// ---- gestures ----

		public static void Tap(GameObject target)
		{
			Gesture(target, new Vector3[0], "tap");
		}

		// Drags the object along world points, one short step a frame, then lets it go.
		public static void Drag(GameObject target, IList<Vector3> worldPoints)
		{
			Gesture(target, worldPoints, "drag");
		}

		// press on the object, move through the points (none for a tap), let go
		static void Gesture(GameObject target, IList<Vector3> worldPoints, string verb)
		{
			GameObject hit = HitTest(target);
			if (hit != target) Print("[input] " + verb + " on " + target.name + " reaches " + (hit != null ? PathOf(hit) : "nothing"));
			Vector2 sp = ScreenPoint(Centre(target));
			PointerEventData ev = new PointerEventData();
			ev.position = ev.pressPosition = sp;
			Input.Press(sp);
			GameObject press = Handler<IPointerDownHandler>(hit);
			Execute<IPointerDownHandler>(press, h => h.OnPointerDown(ev));
			if (press == null) press = Handler<IPointerClickHandler>(hit);
			ev.pointerPress = press;
			GameObject drag = Handler<IDragHandler>(hit);
			ev.pointerDrag = drag;
			Step();
			Vector2 current = sp;
			foreach (Vector3 wp in worldPoints)
			{
				Vector2 to = ScreenPoint(wp);
				int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(current, to) / MaxStepPixels));
				Vector2 from = current;
				for (int i = 1; i <= steps; i++)
				{
					Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
					ev.delta = p - current;
					ev.position = p;
					current = p;
					Input.Move(p);
					if (!ev.dragging && drag != null && Vector2.Distance(p, ev.pressPosition) >= DragThreshold)
					{
						ev.dragging = true;
						Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(ev));
					}
					if (ev.dragging) Execute<IDragHandler>(drag, h => h.OnDrag(ev));
					Step();
					if (QuitRequested) return;
				}
			}
			Input.Release(current);
			Execute<IPointerUpHandler>(press, h => h.OnPointerUp(ev));
			// The click handler is found from the object hit at the press and not from the object
			// under the pointer at release, as in Unity's input module, so a drag that ends
			// elsewhere still clicks.
			if (press != null && press == Handler<IPointerClickHandler>(hit)) Execute<IPointerClickHandler>(press, h => h.OnPointerClick(ev));
			if (ev.dragging) Execute<IEndDragHandler>(drag, h => h.OnEndDrag(ev));
			ev.dragging = false;
			Step();
		}

		// Drags the object over the whole area of another, in rows, then lets it go.
		public static void DragOver(GameObject target, GameObject area)
		{
			Bounds b = Area(area);
			List<Vector3> points = new List<Vector3>();
			float row = 0.16f;
			int rows = Math.Max(1, (int)Math.Ceiling(b.size.y / row));
			for (int i = 0; i <= rows; i++)
			{
				float y = b.max.y - b.size.y * i / rows;
				bool leftToRight = i % 2 == 0;
				points.Add(new Vector3(leftToRight ? b.min.x : b.max.x, y, 0));
				points.Add(new Vector3(leftToRight ? b.max.x : b.min.x, y, 0));
			}
			Drag(target, points);
		}

		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
			Step();
		}
	}
}
