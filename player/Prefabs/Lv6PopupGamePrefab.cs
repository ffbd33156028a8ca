using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Prefabs
{
	// Resources "Lv6PopupGame", a popup with its own canvas: pick one of four necklaces, wipe off its dirt with the
	// cloth and mend its cracks with the laser, then choose its main gem, side gems and rope on the bench.
	public static class Lv6PopupGamePrefab
	{
		public static GameObject Build()
		{
			Canvas canvas = B.Canvas("Lv6PopupGame", 10);
			Lv6PopupGameController popup = canvas.gameObject.AddComponent<Lv6PopupGameController>();
			popup.mask = B.Blocker("mask", canvas.transform);
			Transform c = popup.container = (RectTransform)B.Ui("container", canvas.transform, 0, 0, Screen.width, Screen.height).transform;
			popup.preLoadTextures = B.Preload(new[] { "Lv6/popup/bg.png" });
			popup.m_bg = B.Image("bg", c, 0, 0, Screen.width, Screen.height);

			popup.m_selectPop = B.Ui("select", c, 0, 0, 900, 300).transform;
			for (int i = 1; i <= 4; i++)
			{
				int type = i;
				B.Button(i.ToString(), popup.m_selectPop, -330 + (i - 1) * 220, 0, () => popup.SelectType(type)).GetComponent<Image>().sprite = Resources.Load<Sprite>("Lv6/popup/select/" + i);
			}
			popup.m_selectPop.gameObject.SetActive(false);

			// the design stage, and beside it (active, so the side gems are found when a type is picked) the necklaces, in
			// world units (100 canvas pixels a unit); dirt and cracks are what the two tools hover
			popup.m_designView = B.Ui("design", c, 0, 0, Screen.width, Screen.height).transform;
			popup.m_necklace = B.Go("necklace", c, 0, 80).transform;
			popup.m_necklace.localScale = Vector3.one * 100;
			Collider2D[] dirt = new Collider2D[4], cracks = new Collider2D[4];
			popup.m_necklace1 = Necklace(popup.m_necklace, 1, dirt, cracks);
			popup.m_necklace2 = Necklace(popup.m_necklace, 2, dirt, cracks);
			popup.m_necklace3 = Necklace(popup.m_necklace, 3, dirt, cracks);
			popup.m_necklace4 = Necklace(popup.m_necklace, 4, dirt, cracks);

			// the bench at the bottom: the cloth and the laser, then the three choices, greyed till both are done
			popup.m_sideBar = B.Ui("sideBar", c, 0, -286, Screen.width, 180).transform;
			CollisionTriggerTool mabu = Tool(popup.m_sideBar, "mabu", -320, dirt);
			mabu.onToolStart.AddListener(() => popup.OnMabuToolStart(mabu));
			mabu.onToolEnd.AddListener(popup.OnMabuToolEnd);
			mabu.onHoverCollisionsEvt.AddListener(() => popup.OnMabuToolHover(mabu));
			CollisionTriggerTool laser = Tool(popup.m_sideBar, "jiguangqiang", -160, cracks);
			laser.onToolStart.AddListener(() => popup.OnJiguangqiangToolStart(laser));
			laser.onToolEnd.AddListener(popup.OnJiguangqiangToolEnd);
			laser.onHoverCollisionsEvt.AddListener(() => popup.OnJiguangqiangToolHover(laser));
			popup.m_tool3 = Bench(popup.m_sideBar, "zhubaoshi", 0, () => popup.OnBenchItemClick(3));
			popup.m_tool4 = Bench(popup.m_sideBar, "fubaoshi", 160, () => popup.OnBenchItemClick(4));
			popup.m_tool5 = Bench(popup.m_sideBar, "shengzi", 320, () => popup.OnBenchItemClick(5));

			// the icon bar at the right: the shown icons are moved into its content
			popup.m_sideBar2nd = B.Ui("sideBar2nd", c, 420, 60, 160, 520).transform;
			popup.m_sideBar2ndContent = (RectTransform)B.Ui("content", popup.m_sideBar2nd, 0, 0, 160, 520).transform;
			popup.m_zhubaoshiIcons = Icons(c, "zhubaoshiIcons", popup.OnZhubaoshiIconsClick);
			popup.m_fubaoshiIcons = Icons(c, "fubaoshiIcons", popup.OnFubaoshiIconsClick);
			popup.m_shengziIcons1 = Icons(c, "shengziIcons1", popup.OnShengziIconsClick);
			popup.m_shengziIcons2 = Icons(c, "shengziIcons2", popup.OnShengziIconsClick);
			popup.m_shengziIcons3 = Icons(c, "shengziIcons3", popup.OnShengziIconsClick);
			popup.m_shengziIcons4 = Icons(c, "shengziIcons4", popup.OnShengziIconsClick);

			popup.m_progressBar = B.Image("progressBar", c, 0, 320, 400, 40).gameObject.AddComponent<ProgressBar>();
			popup.m_progressBar.m_fill = B.Image("fill", popup.m_progressBar.transform, 0, 0, 400, 40);
			popup.m_closeBtn = B.Button("btnClose", c, 440, 320, popup.OnClickClose).transform;
			return canvas.gameObject;
		}

		// necklace n: its rope, main gem, four side gems, and the dirt and cracks over it
		static Transform Necklace(Transform parent, int n, Collider2D[] dirt, Collider2D[] cracks)
		{
			Transform necklace = B.Go(n.ToString(), parent).transform;
			Gem("rope", necklace, 0, 0, 11);
			Gem("zhubaoshi", necklace, 0, -0.9f, 12);
			Transform side = B.Go("fubaoshi", necklace).transform;
			float[] xs = { -1, -0.55f, 0.55f, 1 };
			for (int i = 0; i < xs.Length; i++) Gem("gem" + (i + 1), side, xs[i], Mathf.Abs(xs[i]) * 0.6f - 1.1f, 12);
			dirt[n - 1] = Cover("dirty", necklace, "Lv6/popup/dirty" + n);
			cracks[n - 1] = Cover("fracture", necklace, "Lv6/popup/fracture" + n);
			return necklace;
		}

		static void Gem(string name, Transform parent, float x, float y, int order)
		{
			SpriteRenderer sr = B.Sprite(name, parent, x, y);
			sr.sortingOrder = order;
			sr.enabled = false;
		}

		static Collider2D Cover(string name, Transform parent, string sprite)
		{
			SpriteRenderer sr = B.Sprite(name, parent, 0, -0.4f);
			sr.sprite = Resources.Load<Sprite>(sprite);
			sr.sortingOrder = 13;
			BoxCollider2D box = sr.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(2.4f, 1.6f);
			return box;
		}

		// a drag tool: an Image taking the touch, its UGUIDrag carrying the picture "Target" (the trigger point)
		static CollisionTriggerTool Tool(Transform bar, string name, float x, Collider2D[] targets)
		{
			Image image = B.Image(name, bar, x, 0, 120, 120);
			image.color = new Color(1, 1, 1, 0);
			Image target = B.Image("Target", image.transform, 0, 0, 120, 120);
			target.sprite = Resources.Load<Sprite>("Lv6/popup/" + name);
			image.gameObject.AddComponent<UGUIDrag>().dragTarget = target.transform;
			CollisionTriggerTool tool = image.gameObject.AddComponent<CollisionTriggerTool>();
			tool.tool_default_Image = target;
			tool.colliders = targets;
			return tool;
		}

		// a bench item: its picture "Target" and a UITouchScale whose click opens its icons
		static Transform Bench(Transform bar, string name, float x, UnityAction onClick)
		{
			Image image = B.Image(name, bar, x, 0, 120, 120);
			image.color = new Color(1, 1, 1, 0);
			B.Image("Target", image.transform, 0, 0, 120, 120).sprite = Resources.Load<Sprite>("Lv6/popup/" + name);
			image.gameObject.AddComponent<UITouchScale>().onTouchClick.AddListener(onClick);
			return image.transform;
		}

		// icons "1".."6" (the images they load are numbered from 1), each a ToolIconButton passing itself
		static RectTransform Icons(Transform c, string name, UnityAction<Transform> onClick)
		{
			RectTransform icons = (RectTransform)B.Ui(name, c, 2000, 2000, 160, 520).transform;
			for (int i = 1; i <= 6; i++)
			{
				Image image = B.Image(i.ToString(), icons, 0, 280 - i * 80, 80, 80);
				image.sprite = Resources.Load<Sprite>("Lv6/popup/icons/" + name + "/" + i);
				ToolIconButton icon = image.gameObject.AddComponent<ToolIconButton>();
				icon.id = name + "_" + i;
				Transform t = icon.transform;
				icon.onClickEvent.AddListener(() => onClick(t));
			}
			return icons;
		}
	}
}
