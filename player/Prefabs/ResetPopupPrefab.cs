namespace Player.Prefabs
{
	// Resources "ResetPopup": start the map again (Yes) or not (No).
	public static class ResetPopupPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			ResetPopupController popup = Popup.Build<ResetPopupController>("ResetPopup", "UI/Reset/bg.png");
			popup.bg = Popup.Image(popup, "bg");
			Popup.Button(popup, "Btns/BtnYes", -120, -170, popup.OnClickRight);
			Popup.Button(popup, "Btns/BtnNo", 120, -170, popup.OnClickError);
			return popup.gameObject;
		}
	}
}
