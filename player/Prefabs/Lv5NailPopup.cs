using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Prefabs
{
	// What both Lv5 nail popups hold (Lv5HandNailPopup, Lv5HandNailPopup2): their own canvas, drawn over the
	// scene's canvas (the shop a locked icon opens draws over every canvas); the nail's sprites and painter;
	// the four benches; the second side bar whose content shows one icon bar (thick pen, thin pen: "-1" the eraser,
	// "0".."11" the colours, the last two bought in the shop; seals, decorations: "0" none); Close, Apply all.
	public class Lv5NailPopup
	{
		public RenderTexturePainter paint;
		public SpriteRenderer paintBg, paintCover, yingzhang, zhuangshi;
		public Transform nail, sideBar, sideBar2nd, closeBtn, applyAllBtn;
		public RectTransform content, penCu, penXi, seals, decorations;
		public Image bg, model;

		public static T Root<T>(string name, params string[] preloadSprites) where T : BasePopupGame
		{
			Canvas canvas = B.Canvas(name, 10);
			T popup = canvas.gameObject.AddComponent<T>();
			popup.mask = B.Blocker("mask", canvas.transform);
			popup.container = (RectTransform)B.Ui("container", canvas.transform, 0, 0, Screen.width, Screen.height).transform;
			popup.preLoadTextures = B.Preload(preloadSprites);
			return popup;
		}

		public Lv5NailPopup(BasePopupGame popup, UnityAction<int> bench, UnityAction<Transform> cu, UnityAction<Transform> xi,
			UnityAction<Transform> seal, UnityAction<Transform> decoration, UnityAction applyAll)
		{
			Transform c = popup.container;
			bg = B.Image("bg", c, 0, 0, Screen.width, Screen.height);
			model = B.Image("model", c, 0, 40, 500, 560);
			// the nail, in world units (the canvas is 100 pixels a unit)
			nail = B.Go("nail", c, 0, 60).transform;
			nail.localScale = new Vector3(100, 100, 1);
			paintBg = B.Sprite("paintBg", nail);
			paint = B.Go("paint", nail).AddComponent<RenderTexturePainter>();
			paint.isAutoInit = false;
			paintCover = B.Sprite("paintCover", nail);
			yingzhang = B.Sprite("yingzhang", nail);
			yingzhang.enabled = false;
			zhuangshi = B.Sprite("zhuangshi", nail);
			zhuangshi.enabled = false;

			sideBar = B.Ui("SideBar", c, 0, -320, 600, 100).transform;
			for (int i = 1; i <= 4; i++)
			{
				int n = i;
				B.Button("Bench" + i, sideBar, -375 + 150 * i, 0, () => bench(n));
			}
			sideBar2nd = B.Ui("SideBar2nd", c, 430, 0, 160, Screen.height).transform;
			content = (RectTransform)B.Ui("content", sideBar2nd, 0, 0, 160, Screen.height).transform;
			penCu = Icons("PenCuIcons", -1, 11, cu);
			penXi = Icons("PenXiIcons", -1, 11, xi);
			seals = Icons("YingzhangIcons", 0, 5, seal);
			decorations = Icons("DecorateIcons", 0, 5, decoration);
			foreach (RectTransform pen in new[] { penCu, penXi })
			{
				for (int i = 10; i <= 11; i++)
				{
					ToolIconButton locked = pen.Find(i.ToString()).GetComponent<ToolIconButton>();
					locked.lockType = ToolIconButton.LockType.Iap;
					locked.iapUnlockSprite = Resources.Load<Sprite>("UI/lock_iap");
				}
			}

			closeBtn = B.Button("CloseBtn", c, 250, 330, popup.OnClickClose).transform;
			applyAllBtn = B.Button("ApplyAllBtn", c, 130, 330, applyAll).transform;
		}

		// icons from..last in two columns, each a ToolIconButton passing itself
		RectTransform Icons(string name, int from, int last, UnityAction<Transform> onClick)
		{
			RectTransform icons = (RectTransform)B.Ui(name, sideBar2nd, 0, 0, 160, Screen.height).transform;
			for (int i = from; i <= last; i++)
			{
				int k = i - from;
				Image image = B.Image(i.ToString(), icons, k % 2 * 70 - 35, 330 - k / 2 * 100, 60, 60);
				image.sprite = Resources.Load<Sprite>("Icons/Lv5" + name + "/" + i);
				ToolIconButton icon = image.gameObject.AddComponent<ToolIconButton>();
				icon.id = "lv5_" + name + "_" + i;
				icon.onClickEvent.AddListener(() => onClick(icon.transform));
			}
			return icons;
		}
	}
}
