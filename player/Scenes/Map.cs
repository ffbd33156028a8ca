/*
 * Builds the map scene: a manager, a sprite view holding seven level nodes, and a canvas of corner
 * buttons, cross-linked through their fields. Each node has an inactive Gray child. The node and
 * Gray renderers pass through an interleaved array into the manager's paired m_lvN_1 and m_lvN_2
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	// The map of the seven salons, and its buttons.
	public static class Map
	{
		/// <summary>
		/// Entry i is the position of the node for level i+1.
		/// </summary>
		static readonly Vector2[] s_nodes = {
			new Vector2(-3.5f, -2f), new Vector2(-1.5f, -1.2f), new Vector2(0.5f, -2f), new Vector2(2.5f, -1.2f),
			new Vector2(3.5f, 1f), new Vector2(1f, 1.5f), new Vector2(-2f, 1.8f) };

		public static void Build()
		{
			Player.Build.Camera();

			// MapManager comes first: the view reads MapManager.Instance in its Awake (script execution order)
			MapManager manager = Player.Build.Go("MapManager").AddComponent<MapManager>();
			// Index 0 holds the background, and level i fills indexes 2i-1 and 2i. For example,
			// level 3 fills 5 with module3.png and 6 with module3_1.png, and level 7 fills 13 and
			// 14, which uses all 15 slots.
			string[] sprites = new string[15];
			sprites[0] = "Map/bg_map.png";
			for (int i = 1; i <= 7; i++)
			{
				sprites[2 * i - 1] = "Map/module" + i + ".png";
				sprites[2 * i] = "Map/module" + i + "_1.png";
			}
			manager.preLoadTextures = Player.Build.Preload(sprites);
			manager.m_unlockParticle = Player.Build.Go("unlockParticle").AddComponent<Particle2DSystem>();

			GameObject map = Player.Build.Go("Map");
			MapViewController view = map.AddComponent<MapViewController>();
			SpriteLayerInputManager input = map.AddComponent<SpriteLayerInputManager>();
			input.receiver = map;
			manager.viewController = view;
			view.container = map.transform;
			manager.m_bg = view.bg = Player.Build.Sprite("bg", map.transform);
			view.m_levelNodes = new Transform[7];
			// Node i is stored at 2i and its Gray child at 2i+1; the lines below split these pairs
			// into the manager's fields.
			SpriteRenderer[] renderers = new SpriteRenderer[14];
			for (int i = 0; i < 7; i++)
			{
				SpriteRenderer node = Player.Build.Sprite("Lv" + (i + 1), map.transform, s_nodes[i].x, s_nodes[i].y);
				// Each node gets a 1.28 square collider.
				node.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.28f, 1.28f);
				SpriteRenderer gray = Player.Build.Sprite("Gray", node.transform);
				gray.gameObject.SetActive(false);
				view.m_levelNodes[i] = node.transform;
				renderers[2 * i] = node;
				renderers[2 * i + 1] = gray;
			}
			manager.m_lv1_1 = renderers[0]; manager.m_lv1_2 = renderers[1];
			manager.m_lv2_1 = renderers[2]; manager.m_lv2_2 = renderers[3];
			manager.m_lv3_1 = renderers[4]; manager.m_lv3_2 = renderers[5];
			manager.m_lv4_1 = renderers[6]; manager.m_lv4_2 = renderers[7];
			manager.m_lv5_1 = renderers[8]; manager.m_lv5_2 = renderers[9];
			manager.m_lv6_1 = renderers[10]; manager.m_lv6_2 = renderers[11];
			manager.m_lv7_1 = renderers[12]; manager.m_lv7_2 = renderers[13];

			Canvas canvas = Player.Build.Canvas("Canvas");
			canvas.tag = "Canvas";
			Transform c = canvas.transform;
			MapUIController ui = canvas.gameObject.AddComponent<MapUIController>();
			manager.uiController = ui;
			ui.m_mapView = view;
			view.m_mapUI = ui;
			Player.Build.Anchor(Player.Build.Button("btnHome", c, 60, -60, ui.OnHomeClick), 0, 1);
			// No click is passed here because the listener needs reset.transform, which exists
			// only after the call returns; the shop button is built the same way.
			Button reset = Player.Build.Anchor(Player.Build.Button("btnReset", c, 170, -60, null), 0, 1);
			reset.onClick.AddListener(() => ui.OnResetClick(reset.transform));
			Button shop = Player.Build.Anchor(Player.Build.Button("btnShop", c, -170, -60, null), 1, 1);
			shop.onClick.AddListener(() => ui.OnShopClick(shop.transform));
			GameObject audio = Player.Build.Anchor(Player.Build.Image("btnAudio", c, -60, -60), 1, 1).gameObject;
			// The audio button is an Image given a Toggle and is handed to the UI only by its
			// RectTransform.
			audio.AddComponent<Toggle>();
			ui.m_btnAudio = (RectTransform)audio.transform;
			ui.m_moreGame = Player.Build.Anchor(Player.Build.Image("btn_mg", c, -60, 60), 1, 0).gameObject.AddComponent<MoreGameButton>();

			// The ads blocker covers the canvas and starts inactive.
			manager.adsShadow = Player.Build.Blocker("adsShadow", c).gameObject;
			manager.adsShadow.SetActive(false);
		}
	}
}
