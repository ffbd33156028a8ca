/*
 * Builds the confirm popup: a background preloaded from the given path, and two buttons passing 0
 * (left) or 1 (right) to OnItemClick.
 */
namespace Player.Prefabs
{
	// Resources "ConfirmPopUp": stay (left) or quit (right).
	public static class ConfirmPopUpPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			ConfirmPopUpController popup = Popup.Build<ConfirmPopUpController>("ConfirmPopUp", "UI/Rateus/bg.png");
			popup.bg = Popup.Image(popup, "bg");
			Popup.Button(popup, "Btns/BtnLeft", -120, -170, () => popup.OnItemClick(0));
			Popup.Button(popup, "Btns/BtnRight", 120, -170, () => popup.OnItemClick(1));
			return popup.gameObject;
		}
	}
}
