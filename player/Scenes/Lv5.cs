/*
 * Builds the level 5 scene: one manager and two view/UI pairs, with the hand built visible and the
 * foot built inactive. The shared View helper fills both pairs, so each gets the same parts and
 * tools. View returns a Part whose fields are then copied into the view's and the manager's own
 * fields. The hand goes through Salon.Build, which also links the manager and adds the particles.
 * The foot goes only through Salon.Ui and reaches the manager through viewController2 and
 * uiController2.
 */
using UnityEngine;
using UnityEngine.Events;
using B = Player.Build;

namespace Player.Scenes
{
	// Level 5, the Milan nail salon: the hand (its view and UI), then the foot, whose view and UI wait hidden.
	// Each holds the model with its five dirty nails, five broken nails, the wrinkle area and the five nails
	// the polish paints, and a side bar of five tools: dirt, wrinkle remover, broken nails, tips (a tap tool
	// with its style icons "0".."5") and polish.
	public static class Lv5
	{
		/// <summary>
		/// Five finger points. Index i places the i-th dirty, posun and nail sprite, so the three
		/// sets overlap on each finger.
		/// </summary>
		static readonly Vector2[] s_fingers = { new Vector2(-2.6f, 0.4f), new Vector2(-1.3f, 1.7f), new Vector2(0, 2), new Vector2(1.3f, 1.7f), new Vector2(2.6f, 1) };
		/// <summary>
		/// The toe counterparts of s_fingers, used the same way for the foot.
		/// </summary>
		static readonly Vector2[] s_toes = { new Vector2(-2, 1.4f), new Vector2(-0.8f, 1.8f), new Vector2(0.3f, 1.7f), new Vector2(1.4f, 1.4f), new Vector2(2.5f, 0.9f) };

		// what one view holds that the manager and the view's own fields point at
		class Part
		{
			public SpriteRenderer bg, body, white, cover, tip, zhouwen, quzhoushui;
			public Transform model;
			public Transform[] nails = new Transform[5];
			/// <summary>
			/// The materials are indexed by style and then by nail, a 5 by 5 table filled in View.
			/// </summary>
			public Material[][] mats = new Material[5][];
			public RectTransform icons;
		}

		public static void Build()
		{
			B.Camera();
			Lv5Manager manager = B.Go("Lv5Manager").AddComponent<Lv5Manager>();
			System.Collections.Generic.List<string> sprites = new System.Collections.Generic.List<string> { "Lv5/bg_hand.png", "Lv5/bg_foot.png" };
			foreach (string limb in new[] { "hand", "foot" })
			{
				// There are two backgrounds plus five pictures per limb, so twelve paths are
				// preloaded, such as Lv5/foot/footwhite.png.
				foreach (string name in new[] { limb + ".png", limb + "white.png", "cover/1.png", "zhouwen.png", "quzhoushui.png" }) sprites.Add("Lv5/" + limb + "/" + name);
			}
			manager.preLoadTextures = B.Preload(sprites.ToArray());
			manager.m_starBlinkSmall = B.Particle("starBlinkSmall", manager.transform);

			Canvas canvas = B.Canvas("Canvas");
			canvas.tag = "Canvas";

			Lv5ViewController hand = B.Go("HandView").AddComponent<Lv5ViewController>();
			Lv5UIController handUi = B.Ui("HandUI", canvas.transform, 0, 0, Screen.width, Screen.height).AddComponent<Lv5UIController>();
			Salon.Build(manager, hand, handUi);
			// Passing the hand's own handlers as delegates lets the same helper wire either view's
			// tip and polish tools.
			Part h = View(hand, handUi, "hand", s_fingers, hand.OnZhijiajianToolTouch, hand.OnZhijiajianToolIconClick, hand.OnZhijiayouToolHover);
			handUi.m_lv5NailIcons = h.icons;
			handUi.m_nextBtn = (RectTransform)B.Anchor(B.Button("NextBtn", handUi.transform, -100, 80, handUi.OnNextBntClick), 1, 0).transform;
			hand.m_zhijiajian = h.tip;
			hand.m_zhijias = h.nails;
			hand.m_handModel = h.model;
			hand.m_cover = h.cover;
			// The style indexes 0..4 go to m_styleMat_1..5.
			hand.m_styleMat_1 = h.mats[0]; hand.m_styleMat_2 = h.mats[1]; hand.m_styleMat_3 = h.mats[2]; hand.m_styleMat_4 = h.mats[3]; hand.m_styleMat_5 = h.mats[4];
			manager.m_bg = h.bg; manager.m_hand = h.body; manager.m_handWhite = h.white; manager.m_handcover = h.cover;
			manager.m_handZhouwen = h.zhouwen; manager.m_handQuzhoushui = h.quzhoushui;

			// the foot waits hidden: the manager shows it when Next is tapped
			GameObject footGo = B.Go("FootView");
			// Both foot objects are deactivated before their controllers are added, so Unity runs
			// those controllers' Awake only once the objects are activated.
			footGo.SetActive(false);
			Lv5ViewController2 foot = footGo.AddComponent<Lv5ViewController2>();
			GameObject footUiGo = B.Ui("FootUI", canvas.transform, 0, 0, Screen.width, Screen.height);
			footUiGo.SetActive(false);
			Lv5UIController2 footUi = footUiGo.AddComponent<Lv5UIController2>();
			// Only the UI parts are built here. The manager keeps the hand as its viewController
			// and gets no second set of particles.
			Salon.Ui(footUi);
			Part f = View(foot, footUi, "foot", s_toes, foot.OnZhijiajianToolTouch, foot.OnZhijiajianToolIconClick, foot.OnZhijiayouToolHover);
			footUi.m_lv5NailIcons = f.icons;
			foot.m_zhijiajian = f.tip;
			foot.m_zhijias = f.nails;
			foot.m_footModel = f.model;
			foot.m_cover = f.cover;
			foot.m_styleMat_1 = f.mats[0]; foot.m_styleMat_2 = f.mats[1]; foot.m_styleMat_3 = f.mats[2]; foot.m_styleMat_4 = f.mats[3]; foot.m_styleMat_5 = f.mats[4];
			manager.viewController2 = foot;
			manager.uiController2 = footUi;
			manager.m_bg2 = f.bg; manager.m_foot = f.body; manager.m_footWhite = f.white; manager.m_footcover = f.cover;
			manager.m_footZhouwen = f.zhouwen; manager.m_footQuzhoushui = f.quzhoushui;
		}

		// the model's parts under the view, and the UI's tools wired to the view
		static Part View(BaseNailView view, BaseNailUI ui, string limb, Vector2[] at, UnityAction<Transform> tipTouch, UnityAction<Transform> tipIcon, UnityAction<CollisionTriggerTool> polish)
		{
			// The view and the UI are linked both ways before any tool is wired to them.
			Part p = new Part();
			view.m_nailUI = ui;
			ui.m_nailView = view;
			p.bg = B.Sprite("bg", view.transform);
			p.model = B.Go("model", view.transform).transform;
			p.body = B.Sprite(limb, p.model);
			p.white = B.Sprite(limb + "white", p.model);
			p.cover = B.Sprite("cover", p.model);
			p.tip = B.Sprite("zhijiajian", p.model);
			// The tip sprite starts hidden on the model, under the body, white and cover sprites
			// that precede it.
			p.tip.enabled = false;
			GameObject wrinkles = B.Go("wrinkles", p.model, 0.3f, -1.5f);
			// The wrinkle area is a 3.6 by 2 box at (0.3, -1.5) and is the cream tool's only
			// collider.
			wrinkles.AddComponent<BoxCollider2D>().size = new Vector2(3.6f, 2);
			p.zhouwen = B.Sprite("Zhouwen", wrinkles.transform);
			p.quzhoushui = B.Sprite("Quzhoushui", wrinkles.transform);
			// The quzhoushui sprite starts fully transparent.
			p.quzhoushui.color = new Color(1, 1, 1, 0);
			// The three sets share the points in at and are created in this order: dirty, then
			// posun, then nails.
			Transform dirty = Nails("Lv5/" + limb, "dirty", p.model, at);
			Transform posun = Nails("Lv5/" + limb, "posun", p.model, at);
			Transform nails = Nails("Lv5/" + limb, "nails", p.model, at);
			for (int i = 0; i < 5; i++)
			{
				p.nails[i] = nails.GetChild(i);
				Transform design = B.Go("design", p.nails[i]).transform;
				// Each nail gets design/mask with a SpriteMask, and the three sprites are placed
				// under the mask that design.Find returns.
				B.Go("mask", design).AddComponent<SpriteMask>().maskMaterials = new Material[1];
				foreach (string name in new[] { "PaintFinal", "Yingzhang", "Zhuangshi" }) B.Sprite(name, design.Find("mask"));
			}
			// the clip material of each tip style (m_styleMat_1..5), one a nail
			for (int style = 0; style < 5; style++)
			{
				p.mats[style] = new Material[5];
				// For example, style index 1 and nail index 2 on the hand gives the name
				// Lv5/hand/style2_3.
				for (int n = 0; n < 5; n++) p.mats[style][n] = new Material(Shader.Find("Sprites/Default")) { name = "Lv5/" + limb + "/style" + (style + 1) + "_" + (n + 1) };
			}

			// The five tools stand at y 250, 130, 10, -110 and -230, 120 apart.
			CollisionTriggerTool dirt = Salon.Tool<CollisionTriggerTool>(ui, "Tool_dirtyZhijia", 250);
			dirt.collidersContainer = dirty;
			dirt.onToolStart.AddListener(() => view.OnDirtyZhijiaToolStart(dirt));
			dirt.onToolEnd.AddListener(view.OnDirtyZhijiaToolEnd);
			dirt.onHoverCollisionsEvt.AddListener(() => view.OnDirtyZhijiaToolHover(dirt));

			CollisionTriggerTool cream = Salon.Tool<CollisionTriggerTool>(ui, "Tool_zhouwen", 130);
			// The cream tool gets an explicit collider list instead of a container.
			cream.colliders = new Collider2D[] { wrinkles.GetComponent<BoxCollider2D>() };
			cream.onToolStart.AddListener(view.OnZhouwenToolStart);
			cream.onToolEnd.AddListener(view.OnZhouwenToolEnd);
			cream.onHoverCollisionsEvt.AddListener(() => view.OnZhouwenToolHover(cream));

			CollisionTriggerTool file = Salon.Tool<CollisionTriggerTool>(ui, "Tool_posunZhijia", 10);
			file.collidersContainer = posun;
			file.onToolStart.AddListener(() => view.OnPosunZhijiaToolStart(file));
			file.onToolEnd.AddListener(view.OnPosunZhijiaToolEnd);
			file.onHoverCollisionsEvt.AddListener(() => view.OnPosunZhijiaToolHover(file));

			UITouchScale tips = Salon.TapTool(ui, "Tool_zhijiajian", -110, null);
			// The click is added after creation because it needs tips.transform.
			tips.onTouchClick.AddListener(() => tipTouch(tips.transform));
			// The foot uses a different container name; both limbs get six icons named "0".."5".
			p.icons = Salon.Icons(ui, limb == "hand" ? "Lv5NailIcons" : "Lv5NailIcons2", 6, tipIcon);

			CollisionTriggerTool polishTool = Salon.Tool<CollisionTriggerTool>(ui, "Tool_zhijiayou", -230);
			polishTool.collidersContainer = nails;
			// The polish tool wires only its hover event, with no start or end listeners.
			polishTool.onHoverCollisionsEvt.AddListener(() => polish(polishTool));
			return p;
		}

		// five nails "1".."5", each a sprite (the scene's art) with its collider
		static Transform Nails(string path, string name, Transform parent, Vector2[] at)
		{
			Transform t = B.Go(name, parent).transform;
			// This always makes five sprites, so at must hold at least five points.
			for (int i = 0; i < 5; i++)
			{
				SpriteRenderer sr = B.Sprite((i + 1).ToString(), t, at[i].x, at[i].y);
				// For example, path Lv5/hand, name posun and i 0 loads Lv5/hand/posun/1.
				sr.sprite = Resources.Load<Sprite>(path + "/" + name + "/" + (i + 1));
				sr.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.2f);
			}
			return t;
		}
	}
}
