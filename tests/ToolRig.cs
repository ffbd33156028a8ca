using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Player.Build;

namespace Tests
{
	// A tool as a prefab holds it, with no scene: a main camera and a canvas tagged "Canvas" (scaled 0.01, so
	// 100 canvas pixels a world unit), the tool's UI object and its targets, built as a prefab loads.
	public static class ToolRig
	{
		/// <summary>
		/// a prefs file of its own, apart from the one the level tests use
		/// </summary>
		static readonly string s_prefs = Path.Combine(Path.GetTempPath(), "unicorn-tool-tests-" + Environment.ProcessId, "prefs");

		public static Transform canvas;

		public static void Start()
		{
			Host.Reset();
			Host.Output = null;
			PlayerPrefs.FilePath = s_prefs;
			PlayerPrefs.DeleteAll();
			UnityEngine.Random.InitState(1);
			// the current tool is static and would outlive a test, so it is cleared
			BaseTool.currentTool = null;
			Host.Build(() =>
			{
				B.Camera();
				canvas = B.Canvas("Canvas").transform;
				canvas.gameObject.tag = "Canvas";
			});
		}

		// builds as a prefab loads (every field set before Awake), then runs the first frame (Start)
		public static void Build(Action build)
		{
			Host.Build(build);
			Host.Step();
		}

		// the tool's object on the canvas at canvas pixels (x, y): Image, UGUIDrag, the tool; its "icon" child is the
		// drag target and the tool's image
		public static T Tool<T>(float x, float y) where T : Component
		{
			Image image = B.Image(typeof(T).Name, canvas, x, y);
			UGUIDrag drag = image.gameObject.AddComponent<UGUIDrag>();
			drag.dragTarget = B.Image("icon", image.transform).transform;
			T tool = image.gameObject.AddComponent<T>();
			BaseTool bt = tool as BaseTool;
			// only tools that derive from BaseTool get the icon as their image; other components
			// only get the drag
			if (bt != null) bt.tool_default_Image = drag.dragTarget.GetComponent<Image>();
			return tool;
		}

		// a world sprite with a box collider (size in world units)
		public static BoxCollider2D Target(string name, Transform parent, float x, float y, float size = 1)
		{
			SpriteRenderer sr = B.Sprite(name, parent, x, y);
			sr.sprite = Resources.Load<Sprite>(name);
			BoxCollider2D box = sr.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(size, size);
			return box;
		}

		// check points on a row from (x0, y) to (x1, y), `step` apart, with grid cells of `grid` pixels
		public static ScribbleCheckData Row(float x0, float x1, float y, float step, float grid)
		{
			ScribbleCheckData data = new ScribbleCheckData();
			// the 1e-4 keeps the last point when the float steps add up a little over x1; -1 to 1
			// by 0.5 gives 5 points
			for (float x = x0; x <= x1 + 1e-4f; x += step) data.checkPoints.Add(new Vector2(x, y));
			data.gridSize = new Vector2(grid, grid);
			return data;
		}

		// a painter (not drawn until a tool inits it) with a checker of the given points
		public static PaintCompleteChecker Painter(string name, float x, float y, ScribbleCheckData data)
		{
			GameObject go = B.Go(name, null, x, y);
			// left uninitialised so tests can see whether a tool inits it
			go.AddComponent<RenderTexturePainter>().isAutoInit = false;
			PaintCompleteChecker check = go.AddComponent<PaintCompleteChecker>();
			check.checkData = data;
			return check;
		}

		// counts the calls of an event
		public static List<int> Count(UnityEvent e)
		{
			List<int> calls = new List<int>();
			// one entry per call, holding the frame it came in
			e.AddListener(() => calls.Add(Time.frameCount));
			return calls;
		}

		public static Vector3[] At(params float[] xy)
		{
			// the values are taken as (x, y) pairs; an odd last value is dropped
			Vector3[] points = new Vector3[xy.Length / 2];
			for (int i = 0; i < points.Length; i++) points[i] = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
			return points;
		}

		// the point p, `frames` times: the finger rests there that many frames
		public static List<Vector3> Hold(Vector3 p, int frames)
		{
			List<Vector3> points = new List<Vector3>();
			for (int i = 0; i < frames; i++) points.Add(p);
			return points;
		}
	}
}
