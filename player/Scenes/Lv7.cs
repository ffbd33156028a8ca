using UnityEngine;
using B = Player.Build;

namespace Player.Scenes
{
	// Level 7, LA dress-up and photo: the hair, headwear and braid from level 2; a top, a bottom, a dress and shoes;
	// the baby bottle popup; then the photo of the model.
	public static class Lv7
	{
		public static void Build()
		{
			B.Camera();

			Lv7Manager manager = B.Go("Lv7Manager").AddComponent<Lv7Manager>();
			manager.preLoadTextures = B.Preload(new[] { "Lv7/bg.png", "Lv7/model.png" });
			manager.m_starBlinkSmall = B.Particle("starBlinkSmall", manager.transform);

			Transform v = B.Go("View").transform;
			Lv7ViewController view = v.gameObject.AddComponent<Lv7ViewController>();
			manager.m_bg = B.Sprite("bg", v);

			// the model and what she wears, on the layer the photo's camera sees (the photo puts them before it)
			Transform design = view.m_photoPopupSaveImageContainer = B.Go("design", v, 1, -0.3f).transform;
			view.m_hair_back = Worn("hair_back", design, 0, 1.4f);
			manager.m_model = Worn("model", design, 0, 0);
			manager.m_model.enabled = true;
			view.m_shoe = Worn("shoe", design, 0, -2.6f);
			view.m_bottom = Worn("bottom", design, 0, -1.4f);
			view.m_top = Worn("top", design, 0, -0.2f);
			view.m_dress = Worn("dress", design, 0, -0.8f);
			view.m_hair_front = Worn("hair_front", design, 0, 1.6f);
			view.m_brand = Worn("braid", design, 0.6f, 0.9f);
			view.m_headwear = Worn("headwear", design, 0, 2.4f);
			view.m_naixiContainer = B.Go("naixi", design, 0.9f, -0.3f).transform;
			foreach (Transform t in design.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = LayerMask.NameToLayer("CaptureDesign");

			// the photo: r1, r2 the corners of what its camera sees (768 x 1024 pixels around the origin, where the
			// design is put for it), p1, p2 the corners of the picture kept
			Transform zone = view.m_photoPopupSavePicZone = B.Go("savePicZone", v).transform;
			B.Go("r1", zone, -2.88f, -3.84f);
			B.Go("r2", zone, 2.88f, 3.84f);
			B.Go("p1", zone, -2.25f, -3.375f);
			B.Go("p2", zone, 2.25f, 3.375f);

			Canvas canvas = B.Canvas("Canvas");
			canvas.tag = "Canvas";
			Lv7UIController ui = canvas.gameObject.AddComponent<Lv7UIController>();
			Salon.Build(manager, view, ui);
			ui.m_dressupView = view;
			view.m_dressupUI = ui;

			UITouchScale top = null, bottom = null, dress = null, shoes = null, naixi = null;
			top = Salon.TapTool(ui, "Tool_top", 250, () => ui.OnTopToolClick(top.transform));
			bottom = Salon.TapTool(ui, "Tool_bottom", 130, () => ui.OnBottomToolClick(bottom.transform));
			dress = Salon.TapTool(ui, "Tool_dress", 10, () => ui.OnDressToolClick(dress.transform));
			shoes = Salon.TapTool(ui, "Tool_shoes", -110, () => ui.OnShoesToolClick(shoes.transform));
			naixi = Salon.TapTool(ui, "Tool_naixi", -230, () => ui.OnNaixiToolClick(naixi.transform));
			ui.m_tool1 = top.transform;
			ui.m_tool2 = bottom.transform;
			ui.m_tool3 = dress.transform;
			ui.m_tool4 = shoes.transform;

			// tops, bottoms and dresses: "0" the model's own (top and bottom 1, no dress); shoes 1..6
			ui.m_Lv7TopIcons = Salon.Icons(ui, "Lv7TopIcons", 6, ui.OnTopIconsClick);
			ui.m_Lv7BottomIcons = Salon.Icons(ui, "Lv7BottomIcons", 6, ui.OnBottomIconsClick);
			ui.m_Lv7DressIcons = Salon.Icons(ui, "Lv7DressIcons", 6, ui.OnDressIconsClick);
			ui.m_Lv7shoeIcons = Salon.Icons(ui, "Lv7ShoeIcons", 6, ui.OnShoeIconsClick, 1);
		}

		// a piece on the model: its picture comes when it is put on
		static SpriteRenderer Worn(string name, Transform design, float x, float y)
		{
			SpriteRenderer sr = B.Sprite(name, design, x, y);
			sr.enabled = false;
			return sr;
		}
	}
}
