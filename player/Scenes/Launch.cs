/*
 * Builds the splash scene: a camera and a LaunchManager whose iOS and Android studio sprites, both
 * its children, load the same Launch/studio picture.
 */
using UnityEngine;

namespace Player.Scenes
{
	// The studio splash.
	public static class Launch
	{
		public static void Build()
		{
			Player.Build.Camera();
			GameObject root = Player.Build.Go("LaunchManager");
			LaunchManager launch = root.AddComponent<LaunchManager>();
			launch.studio_iOS = Player.Build.Sprite("studio_iOS", root.transform).gameObject;
			launch.studio_Android = Player.Build.Sprite("studio_Android", root.transform).gameObject;
			launch.studio_iOS.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Launch/studio");
			launch.studio_Android.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Launch/studio");
		}
	}
}
