/*
 * Builds the loading screen as a canvas at sorting order 900 holding a transparent full-screen
 * blocker and a full-screen mirror image. The mirror image carries the Animator and a
 * LoadingDropController linked back to Loading.
 */
using UnityEngine;

namespace Player.Prefabs
{
	// Resources "Loading": the loading screen; its "out" clip calls OnMirrorWillDisMiss as it leaves.
	public static class LoadingPrefab
	{
		public static GameObject Build()
		{
			Canvas canvas = Player.Build.Canvas("Loading", 900);
			Loading loading = canvas.gameObject.AddComponent<Loading>();
			Player.Build.Blocker("bg", canvas.transform);
			GameObject drop = Player.Build.Ui("drop", canvas.transform, 0, 0, Screen.width, Screen.height);
			drop.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Loading/mirror");
			loading.m_animator = drop.AddComponent<Animator>();
			drop.AddComponent<LoadingDropController>().m_loading = loading;
			// Adds an event at 0.6 on the "out" clip that calls OnMirrorWillDisMiss on the
			// animated object.
			Host.AddAnimationEvent(loading.m_animator, "out", 0.6f, "OnMirrorWillDisMiss");
			return canvas.gameObject;
		}
	}
}
