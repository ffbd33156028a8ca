using UnityEngine;

namespace Player
{
	// What the Unity project holds around the scripts: its scenes, its Resources prefabs and its settings.
	public static class Game
	{
		public const string FirstScene = "Launch";

		public static void Register()
		{
			Host.RegisterScene("Launch", Scenes.Launch.Build);
			Host.RegisterScene("Home", Scenes.Home.Build);
			Host.RegisterScene("Map", Scenes.Map.Build);

			Host.RegisterPrefab("Loading", Prefabs.LoadingPrefab.Build);
			Host.RegisterPrefab("BlockLayer2", Prefabs.BlockLayer2.Build);
			Host.RegisterPrefab("RateUsPopUp", Prefabs.RateUsPopUpPrefab.Build);
			Host.RegisterPrefab("ConfirmPopUp", Prefabs.ConfirmPopUpPrefab.Build);
			Host.RegisterPrefab("IapPopup", Prefabs.IapPopupPrefab.Build);
			Host.RegisterPrefab("ResetPopup", Prefabs.ResetPopupPrefab.Build);

			// level 1

			// level 2

			// level 3

			// level 4

			// level 5

			// level 6

			// level 7

			// locks

			// the template's other parts
			Host.AddLayer("GroundScrollLayer", 8);
			Host.RegisterScene("TestEntry", Scenes.TestEntry.Build);
			Host.RegisterPrefab("PhotoPopUp", Prefabs.PhotoPopUpPrefab.Build);
			Host.RegisterPrefab("Prefabs/PhotoPopUp", Prefabs.PhotoPopUpPrefab.Build);
			Host.RegisterPrefab("LeavePagePopup", Prefabs.LeavePagePopupPrefab.Build);
			Host.RegisterPrefab("IconParticle", Prefabs.IconParticlePrefab.Build);
			Host.RegisterPrefab("TestEntryButton", Prefabs.TestEntryButtonPrefab.Build);
		}
	}
}
