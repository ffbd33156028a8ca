using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Prefabs
{
	// Resources "Lv7PopupGame": the baby bottle, in a canvas of its own over the scene's. The benches: 1 the bottle's
	// front, 2 the milks (dragged onto the bottle, they pour through the bowl), 3 the teat, 4 the gloss (Close comes).
	// The bottle (Back, Milk/1..4, Front, Top, XiGuang, in world units) goes into the model's hand on Close.
	public static class Lv7PopupGamePrefab
	{
		public static GameObject Build()
		{
			Canvas canvas = B.Canvas("Lv7PopupGame", 10);
			Lv7PopupGameController popup = canvas.gameObject.AddComponent<Lv7PopupGameController>();
			popup.mask = B.Blocker("mask", canvas.transform);
			popup.container = (RectTransform)B.Ui("container", canvas.transform, 0, 0, Screen.width, Screen.height).transform;
			popup.preLoadTextures = B.Preload(new[] { "Lv7/popup/bg.png", "Lv7/popup/milk/1.png", "Lv7/popup/milk/2.png",
				"Lv7/popup/milk/3.png", "Lv7/popup/milk/4.png" });
			popup.m_checkToolFinish = new bool[4];
			Transform c = popup.container;
			popup.m_bg = B.Image("bg", c, 0, 0, Screen.width, Screen.height);

			Transform bottle = popup.m_finishBottle = World(B.Go("bottle", c, -60, 40).transform);
			B.Sprite("Back", bottle).sprite = Resources.Load<Sprite>("Lv7/popup/bottle/back");
			popup.m_milkContainer = B.Go("Milk", bottle).transform;
			popup.m_milk1 = Faded(B.Sprite("1", popup.m_milkContainer), false);
			popup.m_milk2 = Faded(B.Sprite("2", popup.m_milkContainer), false);
			popup.m_milk3 = Faded(B.Sprite("3", popup.m_milkContainer), false);
			popup.m_milk4 = Faded(B.Sprite("4", popup.m_milkContainer), false);
			popup.m_bottle = Off(B.Sprite("Front", bottle));
			popup.m_naixiTop = Off(B.Sprite("Top", bottle, 0, 1.5f));
			popup.m_xiGuang = Off(B.Sprite("XiGuang", bottle));
			BoxCollider2D bottleArea = bottle.gameObject.AddComponent<BoxCollider2D>();
			bottleArea.size = new Vector2(1.4f, 2.6f);

			// the bowl the milk pours from, over the bottle
			popup.m_bowlAnim = World(B.Go("bowl", c, -60, 260).transform);
			popup.m_bowlAnim.gameObject.AddComponent<Animator>().enabled = false;
			Transform bowlMilk = B.Go("Milk", popup.m_bowlAnim).transform;
			for (int i = 1; i <= 4; i++)
			{
				SpriteRenderer milk = Faded(B.Sprite(i.ToString(), bowlMilk), true);
				milk.sprite = Resources.Load<Sprite>("Lv7/popup/bowl/" + i);
				milk.gameObject.SetActive(false);
			}
			B.Particle("particle", popup.m_bowlAnim).gameObject.SetActive(false);
			popup.m_bowlAnim.gameObject.SetActive(false);
			popup.m_apperParticle = B.Go("apperParticle", c, -60, 40).AddComponent<Particle2DSystem>();
			popup.m_apperParticle.gameObject.SetActive(false);

			popup.m_sideBar = B.Ui("SideBar", c, 0, -320, 640, 110).transform;
			popup.m_benchItem1 = Bench(popup, 1);
			popup.m_benchItem2 = Bench(popup, 2);
			popup.m_benchItem3 = Bench(popup, 3);
			popup.m_benchItem4 = Bench(popup, 4);

			popup.m_sideBar2nd = B.Ui("SideBar2nd", c, 430, 0, 160, Screen.height).transform;
			ScrollRect scroll = popup.m_sideBar2nd.gameObject.AddComponent<ScrollRect>();
			scroll.content = popup.m_sideBar2ndContent = (RectTransform)B.Ui("content", popup.m_sideBar2nd, 0, 0, 160, Screen.height).transform;

			// the bars the benches show: bottles "0".."3" (front i + 1), the milks "1".."4", teats and glosses "1".."4"
			popup.m_lv7PopupBottleFrontIcons = Icons(c, "BottleFrontIcons", 0, popup.OnBottleIconsClick);
			popup.m_lv7PopupBottleToolsIcons = (RectTransform)B.Ui("BottleToolsIcons", c, 0, 0, 160, Screen.height).transform;
			for (int i = 1; i <= 4; i++) Milk(popup, i, bottleArea);
			popup.m_lv7PopupNaixiTopIcons = Icons(c, "NaixiTopIcons", 1, popup.OnNaixiTopIconsClick);
			popup.m_lv7PopupXiguangIcons = Icons(c, "XiguangIcons", 1, popup.OnXiGuangIconsClick);

			popup.m_closeBtn = B.Button("btnClose", c, 280, 320, popup.OnClickClose).transform;
			return canvas.gameObject;
		}

		// what is in world units in the canvas (100 canvas pixels a unit)
		static Transform World(Transform t)
		{
			t.localScale = new Vector3(100, 100, 1);
			return t;
		}

		static SpriteRenderer Off(SpriteRenderer sr)
		{
			sr.enabled = false;
			return sr;
		}

		// a picture that fades in when it comes
		static SpriteRenderer Faded(SpriteRenderer sr, bool enabled)
		{
			sr.color = new Color(1, 1, 1, 0);
			sr.enabled = enabled;
			return sr;
		}

		// a bench item: its UITouchScale (which ActiveTools locks) and its picture "Target"
		static Transform Bench(Lv7PopupGameController popup, int n)
		{
			Image bench = B.Image("Bench" + n, popup.m_sideBar, -240 + 120 * n, 0);
			bench.color = new Color(1, 1, 1, 0);
			B.Image("Target", bench.transform).sprite = Resources.Load<Sprite>("Lv7/popup/bench/" + n);
			bench.gameObject.AddComponent<UITouchScale>().onTouchClick.AddListener(() => popup.OnBenchItemClick(n));
			return bench.transform;
		}

		static RectTransform Icons(Transform c, string name, int first, UnityAction<Transform> onClick)
		{
			RectTransform icons = (RectTransform)B.Ui(name, c, 0, 0, 160, Screen.height).transform;
			for (int i = first; i < first + 4; i++)
			{
				Image image = B.Image(i.ToString(), icons, 0, 250 - (i - first) * 130);
				image.sprite = Resources.Load<Sprite>("Lv7/popup/icons/" + name + "/" + i);
				ToolIconButton icon = image.gameObject.AddComponent<ToolIconButton>();
				icon.id = name + "_" + i;
				icon.onClickEvent.AddListener(() => onClick(image.transform));
			}
			return icons;
		}

		// a milk "n": a drag tool whose picture "Target" is poured when it is on the bottle
		static void Milk(Lv7PopupGameController popup, int n, Collider2D bottle)
		{
			Image image = B.Image(n.ToString(), popup.m_lv7PopupBottleToolsIcons, 0, 250 - (n - 1) * 130);
			image.color = new Color(1, 1, 1, 0);
			UGUIDrag drag = image.gameObject.AddComponent<UGUIDrag>();
			Image picture = B.Image("Target", image.transform);
			picture.sprite = Resources.Load<Sprite>("Lv7/popup/icons/milk/" + n);
			drag.dragTarget = picture.transform;
			CollisionTriggerTool tool = image.gameObject.AddComponent<CollisionTriggerTool>();
			tool.tool_default_Image = picture;
			tool.colliders = new[] { bottle };
			tool.onHoverCollisionsEvt.AddListener(() => popup.OnNaixiToolHover(tool));
		}
	}
}
