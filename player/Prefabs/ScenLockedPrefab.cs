using UnityEngine;

namespace Player.Prefabs
{
	// Resources "ScenLocked": the full-screen scene lock (stretched over its canvas), its dimming mask taking every
	// touch, the lock button that reopens the shop and the button back to the map.
	public static class ScenLockedPrefab
	{
		public static GameObject Build()
		{
			GameObject root = Player.Build.Ui("ScenLocked", null, 0, 0, 0, 0);
			RectTransform rt = (RectTransform)root.transform;
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			ScenLockedController scene = root.AddComponent<ScenLockedController>();
			scene.mask = Player.Build.Blocker("mask", root.transform);
			scene.lockBtn = Player.Build.Button("lockBtn", root.transform, 0, 0, scene.OnClickLock).transform;
			scene.mapBtn = Player.Build.Button("mapBtn", root.transform, -400, 280, scene.OnClickMap).transform;
			return root;
		}
	}
}
