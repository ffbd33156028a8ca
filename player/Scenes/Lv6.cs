using UnityEngine;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Scenes
{
	// Level 6, London makeup: the foundation over the face, six pickers (eyes, brows, eyeshadow, eyeliner, lips,
	// blush) on a side bar of two pages, and the necklace popup; the model wears the hair chosen in level 2.
	public static class Lv6
	{
		public static void Build()
		{
			B.Camera();

			Lv6Manager manager = B.Go("Lv6Manager").AddComponent<Lv6Manager>();
			manager.preLoadTextures = B.Preload(new[] { "Lv6/bg.png", "Lv6/model.png" });
			manager.m_starBlinkSmall = B.Particle("starBlinkSmall", manager.transform);

			// the view: the model, the foundation's overlay on her face, the makeup and level 2's hair on her
			Transform v = B.Go("View").transform;
			Lv6ViewController view = v.gameObject.AddComponent<Lv6ViewController>();
			manager.m_bg = B.Sprite("bg", v);
			manager.m_model = B.Sprite("model", v, 0, -0.5f);
			view.m_hair_back = Part("hair_back", v, 0, 1.2f);
			SpriteRenderer face = B.Sprite("face", v, 0, 0.8f);
			face.sprite = Resources.Load<Sprite>("Lv6/model/fendi");
			face.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
			view.m_eye = Part("eye", v, 0, 1);
			view.m_eyebrow = Part("eyebrow", v, 0, 1.3f);
			view.m_eyeshadow = Part("eyeshadow", v, 0, 1.1f);
			view.m_eyeline = Part("eyeline", v, 0, 1);
			view.m_lip = Part("lip", v, 0, 0.2f);
			view.m_blush = Part("blush", v, 0, 0.5f);
			view.m_hair_front = Part("hair_front", v, 0, 1.2f);
			view.m_headwear = Part("headwear", v, 0, 2.4f);
			view.m_brand = Part("braid", v, 1.2f, 0.4f);
			// the necklace lands at (-0.15, -4.14) in it: on her neck
			view.m_necklaceContainer = B.Go("necklace", v, 0.15f, 3.2f).transform;

			Canvas canvas = B.Canvas("Canvas");
			canvas.tag = "Canvas";
			Lv6UIController ui = canvas.gameObject.AddComponent<Lv6UIController>();
			Salon.Build(manager, view, ui);
			view.m_dressupUI = ui;
			ui.m_dressupView = view;

			// the side bar's tools stand at x -100 in it (where paging puts them): its right edge 200 px from the screen's left
			RectTransform bar = (RectTransform)ui.m_toolSideBar.transform;
			bar.sizeDelta = new Vector2(200, Screen.height);
			bar.anchorMin = bar.anchorMax = new Vector2(200f / Screen.width, 0.5f);
			bar.pivot = new Vector2(1, 0.5f);
			bar.anchoredPosition = new Vector2(-200, 0);

			CollisionTriggerTool fendi = Salon.Tool<CollisionTriggerTool>(ui, "Tool_fendi", 250);
			fendi.colliders = new Collider2D[] { face.GetComponent<Collider2D>() };
			fendi.onToolStart.AddListener(() => view.OnFendiToolStart(fendi));
			fendi.onToolEnd.AddListener(view.OnFendiToolEnd);
			fendi.onHoverCollisionsEvt.AddListener(() => view.OnFendiToolHover(fendi));
			UITouchScale necklace = null;
			ui.m_sidebarToolsPage1 = new[] {
				fendi.transform,
				Salon.TapTool(ui, "Tool_eye", 130, ui.OnEyeToolClick).transform,
				Salon.TapTool(ui, "Tool_eyebrow", 10, ui.OnEyebrowToolClick).transform,
				Salon.TapTool(ui, "Tool_eyeshadow", -110, ui.OnEyeshadowToolClick).transform };
			ui.m_sidebarToolsPage2 = new[] {
				Salon.TapTool(ui, "Tool_eyeline", 250, ui.OnEyelineToolClick).transform,
				Salon.TapTool(ui, "Tool_lip", 130, ui.OnLipToolClick).transform,
				Salon.TapTool(ui, "Tool_blush", 10, ui.OnBlushToolClick).transform,
				(necklace = Salon.TapTool(ui, "Tool_necklace", -110, () => ui.OnNecklaceToolClick(necklace.transform))).transform };
			foreach (Transform tool in ui.m_toolSideBar.m_toolTransforms) tool.SetLocalPosX(-100);
			foreach (Transform tool in ui.m_sidebarToolsPage2) tool.gameObject.SetActive(false);
			ui.m_pageUpBtn = B.Button("PageUp", bar, 0, 340, ui.OnSidebarPageUp).transform;
			ui.m_pageDownBtn = B.Button("PageDown", bar, 0, -240, ui.OnSidebarPageDown).transform;

			ui.m_Lv6EyeIcons = Salon.Icons(ui, "Lv6EyeIcons", 6, ui.OnEyeIconsClick);
			ui.m_Lv6EyebrowIcons = Salon.Icons(ui, "Lv6EyebrowIcons", 6, ui.OnEyebrowIconsClick);
			ui.m_Lv6EyeshadowIcons = Salon.Icons(ui, "Lv6EyeshadowIcons", 6, ui.OnEyeshadowIconsClick);
			ui.m_Lv6EyelineIcons = Salon.Icons(ui, "Lv6EyelineIcons", 6, ui.OnEyelineIconsClick);
			ui.m_Lv6LipIcons = Salon.Icons(ui, "Lv6LipIcons", 6, ui.OnLipIconsClick);
			ui.m_Lv6BlushIcons = Salon.Icons(ui, "Lv6BlushIcons", 6, ui.OnBlushIconsClick, 1);
		}

		// a picture on the model, shown once its image is loaded
		static SpriteRenderer Part(string name, Transform parent, float x, float y)
		{
			SpriteRenderer sr = B.Sprite(name, parent, x, y);
			sr.enabled = false;
			return sr;
		}
	}
}
