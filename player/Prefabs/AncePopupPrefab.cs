using UnityEngine;
using UnityEngine.UI;

namespace Player.Prefabs
{
	// Resources "AncePopup": the pimple under the glass, squeezed with a swipe; X closes it unsqueezed.
	public static class AncePopupPrefab
	{
		public static GameObject Build()
		{
			AncePopupController popup = Popup.Build<AncePopupController>("AncePopup");
			popup.preLoadTextures = Player.Build.Preload(new[] { "MC/ance/glass.png", "MC/ance/ance1.png",
				"MC/ance/splash1.png", "MC/ance/splash2.png", "MC/ance/splash3.png", "MC/ance/splash4.png" }, "MC/ance/hand.png");
			popup.glass = Popup.Image(popup, "glass");
			popup.ance = Popup.Image(popup, "ance").transform;
			popup.m_anceAnims = new Image[4];
			for (int i = 0; i < 4; i++)
			{
				popup.m_anceAnims[i] = Popup.Image(popup, "splash/" + (i + 1));
				popup.m_anceAnims[i].gameObject.SetActive(false);
			}
			popup.m_fingerSk = Player.Build.Go("finger", popup.container).AddComponent<Bone2D.Armature>();
			popup.m_fingerSk.gameObject.AddComponent<Animator>();
			popup.handMat = new Material(Shader.Find("Sprites/Default"));
			popup.handMat.name = "hand";
			popup.squeeze = popup.gameObject.AddComponent<AnceSqueeze>();
			Popup.Button(popup, "BtnClose", 300, 220, popup.OnClickClose);
			return popup.gameObject;
		}
	}
}
