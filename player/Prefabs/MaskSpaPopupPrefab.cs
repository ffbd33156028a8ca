using UnityEngine;

namespace Player.Prefabs
{
	// Resources "MaskSpaPopup": mix the face mask (Mix), or close it (X).
	public static class MaskSpaPopupPrefab
	{
		public static GameObject Build()
		{
			MakeMaskPopupController popup = Popup.Build<MakeMaskPopupController>("MaskSpaPopup", "Lv1/mask/bg.png");
			popup.bg = Popup.Image(popup, "bg");
			Popup.Button(popup, "BtnMix", 0, -170, popup.OnClickMix);
			Popup.Button(popup, "BtnClose", 300, 220, popup.Close);
			return popup.gameObject;
		}
	}
}
