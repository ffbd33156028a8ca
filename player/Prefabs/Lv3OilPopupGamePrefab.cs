/*
 * Builds the oil popup: six places the point can take, a touch target with a hidden hand tip, a
 * progress bar and a close button, each wired to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Prefabs
{
	// Resources "Lv3OilPopupGame": tap the beauty point as it jumps between its places until the bar is full.
	public static class Lv3OilPopupGamePrefab
	{
		public static GameObject Build()
		{
			Lv3OilPopupGameController popup = Popup.Build<Lv3OilPopupGameController>("Lv3OilPopupGame", "Lv3/popup/bg.png");
			popup.m_bg = Popup.Image(popup, "bg");
			// the places the point jumps between
			Transform pos = Player.Build.Ui("pos", popup.container).transform;
			popup.m_pos = new Transform[6];
			for (int i = 0; i < popup.m_pos.Length; i++)
			{
				// The places form two rows of three: i % 3 picks x = -200, 0 or 200, and i < 3
				// picks y = 100, else -80. For example, i = 4 gives (0, -80).
				popup.m_pos[i] = Player.Build.Go(i.ToString(), pos, -200 + i % 3 * 200, i < 3 ? 100 : -80).transform;
			}
			Image touch = Popup.Image(popup, "touch");
			touch.gameObject.AddComponent<UITouchScale>().onTouchClick.AddListener(popup.OnTouchFiniger);
			popup.m_touch = touch.transform;
			Image hand = Player.Build.Image("handTip", touch.transform, 30, -30);
			// The hand tip takes no raycasts, so taps reach the touch image under it.
			hand.raycastTarget = false;
			hand.gameObject.SetActive(false);
			popup.m_handTip = hand.transform;
			popup.m_progress = Popup.Image(popup, "progress", 0, 210).gameObject.AddComponent<ProgressBar>();
			popup.m_progress.m_fill = Player.Build.Image("fill", popup.m_progress.transform);
			Popup.Button(popup, "BtnClose", 300, 220, popup.OnClickClose);
			return popup.gameObject;
		}
	}
}
