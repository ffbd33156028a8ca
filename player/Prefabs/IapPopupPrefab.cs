namespace Player.Prefabs
{
	// Resources "IapPopup": the shop, with its own sorting over every canvas (it opens over the popup that sold a lock).
	public static class IapPopupPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			IapPopup popup = Popup.Build<IapPopup>("IapPopup", "UI/Shop/bg.png");
			popup.gameObject.AddComponent<UnityEngine.Canvas>().sortingOrder = 100;
			popup.bg = Popup.Image(popup, "bg");
			Popup.Button(popup, "Btns/BtnFull", -240, -120, popup.OnClickFull);
			Popup.Button(popup, "Btns/BtnProduct", -80, -120, popup.OnClickProduct);
			Popup.Button(popup, "Btns/BtnNoAds", 80, -120, popup.OnClickNoAds);
			popup.m_btnVideo = Popup.Button(popup, "Btns/BtnVideo", 240, -120, popup.OnClickVideo).gameObject;
			Popup.Button(popup, "BtnClose", 300, 220, popup.Close);
			return popup.gameObject;
		}
	}
}
