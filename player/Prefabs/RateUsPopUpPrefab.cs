/*
 * Builds the rate-us popup on the shared skeleton, keeping the background, both text images and
 * the rate and close buttons in its fields; the Why and Not now buttons are only wired to their
 * handlers.
 */
namespace Player.Prefabs
{
	// Resources "RateUsPopUp".
	public static class RateUsPopUpPrefab
	{
		public static UnityEngine.GameObject Build()
		{
			RateUsPopUp popup = Popup.Build<RateUsPopUp>("RateUsPopUp", "UI/Rateus/bg.png", "UI/Rateus/rateus_txt1.png", "UI/Rateus/rateus_txt2.png");
			popup.bg = Popup.Image(popup, "bg");
			popup.m_text = Popup.Image(popup, "Text/1");
			popup.m_text2 = Popup.Image(popup, "Text/2");
			popup.btnRateus = Popup.Button(popup, "Btns/BtnRateus", -120, -170, popup.OnClickRateUs);
			Popup.Button(popup, "Btns/BtnWhy", 120, -170, popup.OnClickWhy);
			Popup.Button(popup, "Btns/BtnNotnow", 120, -170, popup.OnClickNotNow);
			popup.btnClose = Popup.Button(popup, "BtnClose", 300, 220, popup.Close);
			return popup.gameObject;
		}
	}
}
