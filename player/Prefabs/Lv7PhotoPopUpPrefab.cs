using UnityEngine;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Prefabs
{
	// Resources "Lv7PhotoPopUp": the photo frame and its capture button; the picture shows in the mask, the score
	// counts up under it.
	public static class Lv7PhotoPopUpPrefab
	{
		public static GameObject Build()
		{
			Lv7PhotoPopUp popup = Popup.Build<Lv7PhotoPopUp>("Lv7PhotoPopUp", "Lv7/photo/bg.png", "Lv7/photo/bg2.png");
			popup.m_bg = Popup.Image(popup, "bg");
			popup.m_ImgMask = Popup.Image(popup, "ImgMask", 0, 20).transform;
			popup.m_captureImg = B.Image("captureImg", popup.m_ImgMask);
			popup.m_ImgMask.gameObject.SetActive(false);
			popup.m_bg2 = Popup.Image(popup, "bg2");
			popup.m_bg2.raycastTarget = false;

			Text num = B.Ui("num", popup.container, 0, -200, 200, 60).AddComponent<Text>();
			num.raycastTarget = false;
			num.gameObject.AddComponent<JumpingNumberTextController>().m_text = num;
			popup.m_numTF = num.transform;

			Popup.Button(popup, "btnCapture", 0, -160, popup.OnCapture);
			return popup.gameObject;
		}
	}
}
