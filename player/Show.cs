/*
 * Writes a text dump of the scene through Host.Print: a header with the scene and the time, then
 * one line per active object, indented two spaces per depth. Each line gives the object's name and
 * position, any scale or rotation that differs from the default, and a short note for each
 * component worth showing. With a root, only that subtree is printed; without one, every active
 * scene root is.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	// Prints what is on the screen: the active objects, with what each one shows.
	public static class Show
	{
		public static void Print(GameObject root)
		{
			Host.Print("scene " + Host.ActiveScene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
			if (root != null)
			{
				if (!root.activeInHierarchy) Host.Print(Host.PathOf(root) + " (inactive)");
				else Print(root.transform, 0);
				return;
			}
			foreach (GameObject go in Host.Roots())
			{
				if (go.activeInHierarchy) Print(go.transform, 0);
			}
		}

		static void Print(Transform t, int depth)
		{
			Host.Print(new string(' ', depth * 2) + Describe(t.gameObject));
			foreach (Transform child in t)
			{
				// The parent here is active in the hierarchy, so the child's own flag is enough,
				// and a switched-off child is skipped along with everything below it.
				if (child.gameObject.activeSelf) Print(child, depth + 1);
			}
		}

		/// <summary>
		/// Invariant culture with at most two decimals: 1.5 prints 1.5, 2 prints 2, and 0.126
		/// prints 0.13.
		/// </summary>
		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		public static string Describe(GameObject go)
		{
			List<string> parts = new List<string> { go.name };
			Vector3 p = go.transform.position;
			parts.Add("@(" + F(p.x) + "," + F(p.y) + ")");
			Vector3 s = go.transform.localScale;
			if (s != Vector3.one) parts.Add("scale(" + F(s.x) + "," + F(s.y) + ")");
			float rz = go.transform.localEulerAngles.z;
			// The Euler z comes back between 0 and 360, so a turn of -90 prints as rot 270.
			if (rz != 0) parts.Add("rot " + F(rz));
			foreach (Component c in go.GetComponents<Component>())
			{
				string d = Describe(c);
				if (d != null) parts.Add(d);
			}
			return string.Join(" ", parts);
		}

		static string Alpha(Color c) { return c.a < 1 ? " a=" + F(c.a) : ""; }
		static string Name(Object o) { return o != null ? o.name : "none"; }

		/// <summary>
		/// Null means nothing is printed for the component. The first matching test wins, so the
		/// order of the checks decides which note a component gets.
		/// </summary>
		static string Describe(Component c)
		{
			if (c is Transform) return null;
			if (c is SpriteRenderer sr) return "[sprite " + Name(sr.sprite) + Alpha(sr.color) + (sr.enabled ? "" : " hidden") + "]";
			if (c is Image img) return "[image " + Name(img.sprite) + Alpha(img.color) + (img.raycastTarget ? "" : " no-touch") + "]";
			if (c is RawImage raw) return "[raw " + Name(raw.texture) + Alpha(raw.color) + "]";
			if (c is Text text) return "[text \"" + text.text + "\"]";
			if (c is Button b) return "[button" + (b.enabled ? "" : " disabled") + (b.interactable ? "" : " not-interactable") + "]";
			if (c is Toggle tg) return "[toggle " + (tg.isOn ? "on" : "off") + (tg.interactable ? "" : " not-interactable") + "]";
			if (c is Collider2D col) return "[collider" + (col.enabled ? "" : " off") + "]";
			if (c is ParticleSystem ps) return ps.isPlaying ? "[particles playing]" : null;
			if (c is Animator an) return an.currentState.Length > 0 ? "[anim " + an.currentState + "]" : null;
			if (c is Canvas cv) return "[canvas order " + cv.sortingOrder + "]";
			if (c is Camera || c is AudioSource) return null;
			Behaviour be = c as Behaviour;
			// Any other component is shown by its type name in angle brackets, marked disabled
			// when it is a switched-off Behaviour and playing when it has a bool isPlaying
			// property that reads true.
			System.Reflection.PropertyInfo playing = c.GetType().GetProperty("isPlaying");
			bool isPlaying = playing != null && playing.PropertyType == typeof(bool) && (bool)playing.GetValue(c);
			return "<" + c.GetType().Name + (be != null && !be.enabled ? " disabled" : "") + (isPlaying ? " playing" : "") + ">";
		}
	}
}
