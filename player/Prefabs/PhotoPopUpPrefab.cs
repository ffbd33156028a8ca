namespace Player.Prefabs
{
	// Resources "PhotoPopUp" (the level HUD's camera) and "Prefabs/PhotoPopUp" (the top-right menu's camera): a
	// popup with its close button.
	public static class PhotoPopUpPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			PhotoPopUp popup = Popup.Build<PhotoPopUp>("PhotoPopUp");
			Popup.Button(popup, "BtnClose", 300, 220, popup.Close);
			return popup.gameObject;
		}
	}
}
