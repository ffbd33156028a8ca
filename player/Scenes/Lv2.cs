/*
 * Builds level 2 from three parts: a Lv2Manager with its preload list and particle; a View with
 * Lv2ViewController stacking the hair layers over the model; and a Canvas with Lv2UIController
 * whose tools Salon lays out. Several hair sprites are shared, with the view and manager each
 * keeping a field on the same renderer. The dryer and tap tools call back into the view.
 */
using UnityEngine;

namespace Player.Scenes
{
	// Level 2, Beijing hair: foam and rinse the messy hair, dry it, pick a hair style and a headwear, comb a braid.
	public static class Lv2
	{
		public static void Build()
		{
			Player.Build.Camera();

			Lv2Manager manager = Player.Build.Go("Lv2Manager").AddComponent<Lv2Manager>();
			manager.preLoadTextures = Player.Build.Preload(new[] { "Lv2/bg.png", "Lv2/model.png", "Lv2/hair1.png", "Lv2/hair2.png", "Lv2/hair3.png", "Lv2/shuizhu.png" });
			manager.m_starBlinkSmall = Player.Build.Particle("starBlinkSmall", manager.transform);

			Transform v = Player.Build.Go("View").transform;
			Lv2ViewController view = v.gameObject.AddComponent<Lv2ViewController>();
			manager.m_bg = Player.Build.Sprite("bg", v);
			manager.m_model = Player.Build.Sprite("model", v, 1, -0.5f);
			view.m_hair = manager.m_hair2 = Player.Build.Sprite("hair", v, 1, 1.2f);
			// The hair's 3x3 box is the only collider the dryer reacts to.
			BoxCollider2D hairArea = view.m_hair.gameObject.AddComponent<BoxCollider2D>();
			hairArea.size = new Vector2(3, 3);
			// The dryer hair, messy hair and water all sit at (1, 1.2) with the hair; the dryer
			// hair starts hidden and the water fully transparent.
			view.m_dryerHair = manager.m_hair3 = Player.Build.Sprite("dryerHair", v, 1, 1.2f);
			view.m_dryerHair.enabled = false;
			manager.m_hair1 = Player.Build.Sprite("messyHair", v, 1, 1.2f);
			view.m_messyHair = manager.m_hair1.transform;
			view.m_water = manager.m_water = Player.Build.Sprite("water", v, 1, 1.2f);
			view.m_water.color = new Color(1, 1, 1, 0);
			view.m_headwear = Player.Build.Sprite("headwear", v, 1, 2.2f);
			view.m_headwear.enabled = false;
			view.m_braid = Player.Build.Sprite("braid", v, 2, 0.5f);
			view.m_braid.gameObject.SetActive(false);
			Transform foams = Player.Build.Go("foams", v, 1, 1.2f).transform;

			Canvas canvas = Player.Build.Canvas("Canvas");
			canvas.tag = "Canvas";
			Lv2UIController ui = canvas.gameObject.AddComponent<Lv2UIController>();
			Salon.Build(manager, view, ui);
			view.m_spaUI = ui;
			ui.m_spaView = view;

			// foam over the hair, then the rinse that takes it away (the rinse's "Normal" picture shows at rest)
			ScribbleCheckData points = new ScribbleCheckData();
			// Rows at y -0.9, -0.4, 0.1, 0.6 and 1.1 and columns at x -1, -0.5, 0, 0.5 and 1 give
			// 25 check points, with gridSize 30 on both axes.
			for (float y = -0.9f; y < 1.2f; y += 0.5f)
			{
				for (float x = -1; x < 1.1f; x += 0.5f) points.checkPoints.Add(new Vector2(x, y));
			}
			points.gridSize = new Vector2(30, 30);
			FoamTool foam;
			Salon.FoamAndRinse(view, 250, points, "Lv2/Foam", foams, out foam);

			CollisionTriggerTool dryer = Salon.Tool<CollisionTriggerTool>(ui, "Tool_dryer", 130);
			dryer.sendHoverEvtOnce = true;
			dryer.colliders = new Collider2D[] { hairArea };
			dryer.onHoverCollisionsEvt.AddListener(() => view.OnDryerToolHover(dryer));
			ui.m_dryerTool = dryer.transform;

			// These are declared before assignment so each click lambda can read its own tool,
			// which is set by the time a click runs it.
			UITouchScale hairStyle = null, headwear = null, braid = null;
			hairStyle = Salon.TapTool(ui, "Tool_hairStyle", 10, () => view.OnHairStyleToolClick(hairStyle.transform));
			// Only the hair style tool's child is renamed; TapTool must have made a child named
			// Image, else Find returns null and this line throws.
			hairStyle.transform.Find("Image").name = "Target";
			headwear = Salon.TapTool(ui, "Tool_headwear", -110, () => view.OnHeadwearToolClick(headwear.transform));
			braid = Salon.TapTool(ui, "Tool_braid", -230, () => view.OnBraidToolClick(braid.transform));
			ui.m_hairStyleTool = hairStyle.transform;
			ui.m_headwearTool = headwear.transform;
			ui.m_braidTool = braid.transform;

			// hair styles 1..8; headwear 0 (none) to 8
			ui.m_Lv2HairIcons = Salon.Icons(ui, "Lv2HairIcons", 8, ui.OnHairIconsClick, 1);
			ui.m_Lv2HeadwearIcons = Salon.Icons(ui, "Lv2HeadwearIcons", 9, ui.OnHeadwwearIconsClick);
		}
	}
}
