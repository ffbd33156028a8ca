/*
 * Gives every popup prefab one skeleton: Build<T> makes the screen-sized root with component T and
 * fills its mask, container and preload fields. Image and Button then place pictures and buttons
 * under that container by slash-separated paths.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Prefabs
{
	// What every BasePopUp prefab holds: a full-screen root, a dimming mask, the container that animates, its preload list.
	public static class Popup
	{
		public static T Build<T>(string name, params string[] preloadSprites) where T : BasePopUp
		{
			GameObject root = Player.Build.Ui(name, null, 0, 0, Screen.width, Screen.height);
			T popup = root.AddComponent<T>();
			popup.mask = Player.Build.Blocker("mask", root.transform);
			popup.container = (RectTransform)Player.Build.Ui("container", root.transform, 0, 0, 640, 480).transform;
			popup.preLoadTextures = Player.Build.Preload(preloadSprites);
			return popup;
		}

		public static Image Image(BasePopUp popup, string path, float x = 0, float y = 0)
		{
			Transform parent = popup.container;
			string[] names = path.Split('/');
			for (int i = 0; i < names.Length - 1; i++)
			{
				// Segments before the last are found under the current parent or made as empty UI
				// nodes, so "Btns/BtnYes" and "Btns/BtnNo" share one Btns group.
				parent = parent.Find(names[i]) ?? Player.Build.Ui(names[i], parent, 0, 0, 0, 0).transform;
			}
			return Player.Build.Image(names[names.Length - 1], parent, x, y);
		}

		public static Image Button(BasePopUp popup, string path, float x, float y, UnityEngine.Events.UnityAction onClick)
		{
			Image image = Image(popup, path, x, y);
			image.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
			return image;
		}
	}
}
