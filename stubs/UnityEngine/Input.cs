// Stand-in for Unity's UnityEngine.Input: mouse, touches and keys come from the host's input calls (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 s_mousePosition;
		static bool s_held, s_down, s_up;
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		/// <summary>
		/// Mouse state counts as one touch, where Unity's desktop player reports none for a mouse.
		/// </summary>
		public static int touchCount { get { return s_held || s_up ? 1 : 0; } }

		/// <summary>
		/// Buttons other than 0 always read false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		internal static void Press(Vector2 p) { s_mousePosition = p; s_held = true; s_down = true; }
		internal static void Move(Vector2 p) { s_mousePosition = p; }
		internal static void Release(Vector2 p) { s_mousePosition = p; s_held = false; s_up = true; }
		internal static void PressKey(KeyCode key) { s_keysDown.Add(key); }

		internal static void EndFrame()
		{
			s_down = false;
			s_up = false;
			s_keysDown.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			s_held = false;
			s_mousePosition = Vector3.zero;
		}
	}
}
