using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	// Level 3, Tokyo body care: foam and rinse the body, squeeze the pimples, cream the spots, drop and rub in the oil
	// (then the tap-the-point popup), reveal the four stones and put them on the plate.
	public static class Lv3
	{
		static readonly Vector2[] s_pimples = { new Vector2(-0.8f, 0.6f), new Vector2(0.8f, 0.6f), new Vector2(0, -0.6f) };
		static readonly Vector2[] s_stones = { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, -1) };

		public static void Build()
		{
			Player.Build.Camera();

			Lv3Manager manager = Player.Build.Go("Lv3Manager").AddComponent<Lv3Manager>();
			manager.preLoadTextures = Player.Build.Preload(new[] { "Lv3/bg.png" });
			manager.m_starBlinkSmall = Player.Build.Particle("starBlinkSmall", manager.transform);

			Transform v = Player.Build.Go("View").transform;
			Lv3ViewController view = v.gameObject.AddComponent<Lv3ViewController>();
			manager.m_bg = Player.Build.Sprite("bg", v);
			// the body being cared for; its dirt is a paint canvas over it
			Player.Build.Sprite("body", v).size = new Vector2(3.6f, 3);
			SpriteRenderer dirty = Player.Build.Sprite("dirtyPaintCanvas", v);
			dirty.size = new Vector2(3.6f, 3);
			view.m_dirtyPaintCanvas = dirty.transform;
			Transform foams = Player.Build.Go("foams", v).transform;

			// the pimples, and under each the cream spot (same name) with its "finish" mark left by the squeeze
			Transform pimples = Player.Build.Go("pimples", v).transform;
			view.m_anceCream = Player.Build.Go("anceCream", v).transform;
			for (int i = 0; i < s_pimples.Length; i++)
			{
				Spot((i + 1).ToString(), pimples, s_pimples[i], 0.6f);
				SpriteRenderer cream = Spot((i + 1).ToString(), view.m_anceCream, s_pimples[i], 0.6f);
				cream.enabled = false;
				Player.Build.Sprite("finish", cream.transform).gameObject.SetActive(false);
			}

			// the oil spot: the tilted bottle "DropTool" and the drop falling from "Drop/1" to "Drop/2"; the painter the hand rubs
			SpriteRenderer oil = Spot("oil", v, new Vector2(0, 0.2f), 1.2f);
			oil.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
			oil.enabled = false;
			Player.Build.Sprite("DropTool", oil.transform, 0.3f, 1.1f).enabled = false;
			Transform drop = Player.Build.Go("Drop", oil.transform).transform;
			Player.Build.Sprite("1", drop, 0, 0.8f).enabled = false;
			Player.Build.Sprite("2", drop).enabled = false;
			view.m_oilPainter = Player.Build.Go("oilPainter", v, 0, 0.2f).AddComponent<RenderTexturePainter>();
			view.m_oilPainterChecker = view.m_oilPainter.gameObject.AddComponent<PaintCompleteChecker>();
			view.m_oilPainterChecker.checkData = Points(-0.5f, 0.5f, 0.25f, -0.3f, 0.3f, 0.3f, 20);

			// the four stones, hidden under their spots until the stone tool reveals them; then dragged to the plate
			Transform stones = Player.Build.Go("stones", v).transform;
			Transform tips = Player.Build.Go("stoneTips", v).transform;
			view.m_stoneTools = new Transform[s_stones.Length];
			view.m_stoneTip = new Transform[s_stones.Length];
			for (int i = 0; i < s_stones.Length; i++)
			{
				SpriteRenderer stone = Spot((i + 1).ToString(), stones, s_stones[i], 0.6f);
				stone.enabled = false;
				stone.gameObject.AddComponent<SpriteDrag>().enabled = false;
				view.m_stoneTools[i] = stone.transform;
				SpriteRenderer tip = Player.Build.Sprite((i + 1).ToString(), tips, s_stones[i].x, s_stones[i].y + 0.5f);
				tip.gameObject.SetActive(false);
				view.m_stoneTip[i] = tip.transform;
			}

			Canvas canvas = Player.Build.Canvas("Canvas");
			canvas.tag = "Canvas";
			Transform c = canvas.transform;
			Lv3UIController ui = canvas.gameObject.AddComponent<Lv3UIController>();
			Salon.Build(manager, view, ui);
			view.m_spaUI = ui;
			ui.m_spaView = view;

			Image plate = Player.Build.Image("plate", c, 710, 0, 200, 200);
			plate.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
			ui.m_plate = plate.rectTransform;
			foreach (Transform stone in view.m_stoneTools)
			{
				SpriteCollisionTriggerTool onPlate = stone.gameObject.AddComponent<SpriteCollisionTriggerTool>();
				onPlate.cols = new Collider2D[] { plate.GetComponent<Collider2D>() };
				onPlate.onHover.AddListener(() => view.OnStoneDragToolHoverPlate(onPlate));
				onPlate.enabled = false;
			}
			view.m_bowlTip = Player.Build.Ui("bowlTip", c).AddComponent<FingerMoveTipController>();
			Image finger = Player.Build.Image("finger", view.m_bowlTip.transform);
			finger.raycastTarget = false;
			view.m_bowlTip.m_fingerTip = finger.transform;
			view.m_bowlTip.m_endPosTF = Player.Build.Go("end", view.m_bowlTip.transform, 250, 0).transform;

			// foam over the body, then the rinse that takes it away (the rinse's "Normal" picture shows at rest)
			FoamTool foam;
			Salon.FoamAndRinse(view, 250, Points(-1.2f, 1.2f, 0.4f, -0.8f, 0.8f, 0.4f, 30), "Lv3/Foam", foams, out foam);

			CollisionTriggerTool ance = Salon.Tool<CollisionTriggerTool>(ui, "Tool_ance", 130);
			ance.collidersContainer = pimples;
			ance.onToolStart.AddListener(() => view.OnAnceToolStart(ance));
			ance.onToolEnd.AddListener(view.OnAnceToolEnd);
			ance.onHoverCollisionsEvt.AddListener(() => view.OnAnceToolHover(ance));
			ui.m_anceTool = ance.transform;

			CollisionTriggerTool creamTool = Salon.Tool<CollisionTriggerTool>(ui, "Tool_anceCream", 10);
			creamTool.collidersContainer = view.m_anceCream;
			creamTool.onHoverCollisionsEvt.AddListener(() => view.OnAnceCreamToolHover(creamTool));
			ui.m_anceCreamTool = creamTool.transform;

			// the oil bottle: dropped on the spot once, then its scribble tool (off until then) rubs with the hand
			CollisionTriggerTool bottle = Salon.Tool<CollisionTriggerTool>(ui, "Tool_oil", -110);
			bottle.sendHoverEvtOnce = true;
			bottle.colliders = new Collider2D[] { oil.GetComponent<Collider2D>() };
			bottle.onToolStart.AddListener(() => view.OnOilToolStart(bottle));
			bottle.onToolEnd.AddListener(() => view.OnOilToolEnd(bottle));
			bottle.onHoverCollisionsEvt.AddListener(() => view.OnOilToolHover(bottle));
			ScribbleTool rub = bottle.gameObject.AddComponent<ScribbleTool>();
			rub.tool_default_Image = bottle.GetComponent<Image>();
			rub.painterCanvas = view.m_oilPainter;
			rub.check = view.m_oilPainterChecker;
			rub.hand = Player.Build.Image("hand", c);
			rub.hand.raycastTarget = false;
			rub.hand.gameObject.SetActive(false);
			rub.onToolStart.AddListener(() => view.OnOilScribbleToolStart(rub));
			rub.onToolEnd.AddListener(() => view.OnOilScribbleToolEnd(rub));
			rub.onToolStart.AddListener(view.OnOilToolScribbleClick);
			rub.OnCheckProgress.AddListener(() => view.OnOilScribbleToolProgress(rub));
			rub.OnCheckComplete.AddListener(() => view.OnOilToolScribbleComplete(rub));
			rub.enabled = false;
			ui.m_oilTool = bottle.transform;

			CollisionTriggerTool stoneTool = Salon.Tool<CollisionTriggerTool>(ui, "Tool_stone", -230);
			stoneTool.collidersContainer = stones;
			stoneTool.onToolStart.AddListener(() => view.OnStoneToolStart(stoneTool));
			stoneTool.onToolEnd.AddListener(view.OnStoneToolEnd);
			stoneTool.onHoverCollisionsEvt.AddListener(() => view.OnStoneToolHover(stoneTool));
			ui.m_stoneTool = stoneTool.transform;
		}

		// a spot on the body: a sprite with a square box collider of the given size
		static SpriteRenderer Spot(string name, Transform parent, Vector2 at, float size)
		{
			SpriteRenderer sr = Player.Build.Sprite(name, parent, at.x, at.y);
			sr.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
			return sr;
		}

		// check points on a grid (local units), each covered within `grid` pixels
		static ScribbleCheckData Points(float x0, float x1, float dx, float y0, float y1, float dy, float grid)
		{
			ScribbleCheckData data = new ScribbleCheckData();
			for (float y = y0; y <= y1 + 1e-4f; y += dy)
			{
				for (float x = x0; x <= x1 + 1e-4f; x += dx) data.checkPoints.Add(new Vector2(x, y));
			}
			data.gridSize = new Vector2(grid, grid);
			return data;
		}
	}
}
