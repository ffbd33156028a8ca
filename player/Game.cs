/*
 * Maps each scene and Resources prefab name to a builder and names two layers, so Host can build
 * these from code by name. Scenes and most prefabs pass a Build method group. The foam entries are
 * lambdas because one FoamPrefab.Build serves several names, each with its own sprite path.
 */
using UnityEngine;

namespace Player
{
	// What the Unity project holds around the scripts: its scenes, its Resources prefabs and its settings.
	public static class Game
	{
		/// <summary>
		/// Must match a RegisterScene key below exactly.
		/// </summary>
		public const string FirstScene = "Launch";

		public static void Register()
		{
			Host.RegisterScene("Launch", Scenes.Launch.Build);
			Host.RegisterScene("Home", Scenes.Home.Build);
			Host.RegisterScene("Map", Scenes.Map.Build);

			Host.RegisterPrefab("Loading", Prefabs.LoadingPrefab.Build);
			Host.RegisterPrefab("BlockLayer2", Prefabs.BlockLayer2Prefab.Build);
			Host.RegisterPrefab("RateUsPopUp", Prefabs.RateUsPopUpPrefab.Build);
			Host.RegisterPrefab("ConfirmPopUp", Prefabs.ConfirmPopUpPrefab.Build);
			Host.RegisterPrefab("IapPopup", Prefabs.IapPopupPrefab.Build);
			Host.RegisterPrefab("ResetPopup", Prefabs.ResetPopupPrefab.Build);

			// level 1
			Host.RegisterScene("Lv1", Scenes.Lv1.Build);
			Host.RegisterPrefab("AncePopup", Prefabs.AncePopupPrefab.Build);
			Host.RegisterPrefab("MaskSpaPopup", Prefabs.MaskSpaPopupPrefab.Build);
			// Lv1's key and sprite path differ ("Lv1/foam" against "Lv1/model/foam"), unlike the
			// other levels' foam.
			Host.RegisterPrefab("Lv1/foam", () => Prefabs.FoamPrefab.Build("Lv1/model/foam"));

			// level 2
			Host.RegisterScene("Lv2", Scenes.Lv2.Build);
			Host.RegisterPrefab("Lv2/Foam", () => Prefabs.FoamPrefab.Build("Lv2/foam"));
			Host.RegisterPrefab("BraidPopupGame", Prefabs.BraidPopupGamePrefab.Build);

			// level 3
			Host.RegisterScene("Lv3", Scenes.Lv3.Build);
			Host.RegisterPrefab("Lv3/Foam", () => Prefabs.FoamPrefab.Build("Lv3/foam"));
			Host.RegisterPrefab("Lv3OilPopupGame", Prefabs.Lv3OilPopupGamePrefab.Build);

			// level 4
			Host.RegisterScene("Lv4", Scenes.Lv4.Build);
			Host.RegisterPrefab("Lv4PopupGame", Prefabs.Lv4PopupGamePrefab.Build);
			Host.RegisterPrefab("Lv4/foam", () => Prefabs.FoamPrefab.Build("Lv4/foam"));
			// The water drop reuses the foam builder; only the sprite path differs.
			Host.RegisterPrefab("Lv4/water", () => Prefabs.FoamPrefab.Build("Lv4/water"));

			// level 5
			Host.RegisterScene("Lv5", Scenes.Lv5.Build);
			Host.RegisterPrefab("Lv5HandNailPopup", Prefabs.Lv5HandNailPopupPrefab.Build);
			Host.RegisterPrefab("Lv5HandNailPopup2", Prefabs.Lv5HandNailPopup2Prefab.Build);

			// level 6
			Host.RegisterScene("Lv6", Scenes.Lv6.Build);
			Host.RegisterPrefab("Lv6PopupGame", Prefabs.Lv6PopupGamePrefab.Build);

			// level 7
			Host.AddLayer("CaptureDesign", 9);
			Host.RegisterScene("Lv7", Scenes.Lv7.Build);
			Host.RegisterPrefab("Lv7PopupGame", Prefabs.Lv7PopupGamePrefab.Build);
			Host.RegisterPrefab("Lv7PhotoPopUp", Prefabs.Lv7PhotoPopUpPrefab.Build);

			// locks
			Host.RegisterPrefab("IconParticle", Prefabs.IconParticlePrefab.Build);
			Host.RegisterPrefab("ScenLocked", Prefabs.ScenLockedPrefab.Build);

			// the template's other parts
			Host.AddLayer("GroundScrollLayer", 8);
			Host.RegisterScene("TestEntry", Scenes.TestEntry.Build);
			Host.RegisterPrefab("PhotoPopUp", Prefabs.PhotoPopUpPrefab.Build);
			// The same builder is registered under a second key with the Prefabs/ prefix, so a
			// load by either name finds it.
			Host.RegisterPrefab("Prefabs/PhotoPopUp", Prefabs.PhotoPopUpPrefab.Build);
			Host.RegisterPrefab("LeavePagePopup", Prefabs.LeavePagePopupPrefab.Build);
			Host.RegisterPrefab("TestEntryButton", Prefabs.TestEntryButtonPrefab.Build);
		}
	}
}
