namespace Player.Prefabs
{
	// Resources "LeavePagePopup": leave the level (left) or stay (right).
	public static class LeavePagePopupPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			LeavePagePopupController popup = Popup.Build<LeavePagePopupController>("LeavePagePopup");
			Popup.Button(popup, "Btns/BtnLeft", -120, -170, () => popup.OnItemClick(0));
			Popup.Button(popup, "Btns/BtnRight", 120, -170, () => popup.OnItemClick(1));
			return popup.gameObject;
		}
	}
}
