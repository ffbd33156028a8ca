/*
 * Builds the level 4 scene entirely in code: a manager, a view of sprite containers laid over the
 * model, and a canvas UI, linked through each other's fields and through listeners that forward
 * every tool event to the view. Salon.Build lays out the shared parts first. The plate, the eight
 * strips and the side bar tools are then added in order. Two point tables place the sprites, so
 * every container's count must stay within its table's length.
 */
using UnityEngine;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Scenes
{
	// Level 4, New York waxing: foam and rinse, the towel, the wax popup, the wax strips and the ointment on the legs.
	public static class Lv4
	{
		/// <summary>
		/// Eight points in two rows of four, at y -0.2 and -1, with x stepping by 0.8 from -2 to
		/// 0.4. The mao and lazhis containers index it 0..7, and the bowl tip's finger starts at
		/// entry 0.
		/// </summary>
		static readonly Vector2[] s_strips = {
			new Vector2(-2, -0.2f), new Vector2(-1.2f, -0.2f), new Vector2(-0.4f, -0.2f), new Vector2(0.4f, -0.2f),
			new Vector2(-2, -1), new Vector2(-1.2f, -1), new Vector2(-0.4f, -1), new Vector2(0.4f, -1) };
		/// <summary>
		/// Three points shared by the dirty, hongzhong and yaogao containers, so child i of each
		/// lands on the same spot.
		/// </summary>
		static readonly Vector2[] s_spots = { new Vector2(-1.8f, 0.2f), new Vector2(-0.2f, 0.2f), new Vector2(-1, -1.2f) };

		public static void Build()
		{
			B.Camera();

			Lv4Manager manager = B.Go("Lv4Manager").AddComponent<Lv4Manager>();
			manager.preLoadTextures = B.Preload(new[] { "Lv4/bg.png", "Lv4/model.png" });
			manager.m_starBlinkSmall = B.Particle("starBlinkSmall", manager.transform);

			// the view: the legs (the model), what is on them, and the containers the tools work on
			Transform v = B.Go("View").transform;
			Lv4ViewController view = v.gameObject.AddComponent<Lv4ViewController>();
			manager.m_bg = B.Sprite("bg", v);
			manager.m_model = B.Sprite("model", v, -0.8f, -0.6f);
			manager.m_model.size = new Vector2(3.2f, 2.4f);
			// Both containers sit at the model's offset. The foam tool adds its prefabs under foam
			// and the drops tool adds its prefabs under water; both are wired further down.
			Transform foams = B.Go("foam", v, -0.8f, -0.6f).transform;
			Transform water = B.Go("water", v, -0.8f, -0.6f).transform;
			view.m_dirtyContainer = Sprites("dirty", v, 3, i => s_spots[i]);
			view.m_maoContainer = Sprites("mao", v, 8, i => s_strips[i]);
			view.m_hongzhongContainer = Sprites("hongzhong", v, 3, i => s_spots[i]);
			view.m_yaogaoContainer = Sprites("yaogao", v, 3, i => s_spots[i]);
			// The yaogao dabs start hidden and get 0.4 square colliders, because the yaogao tool
			// takes this container as its collidersContainer and detects its hovers on these
			// colliders.
			foreach (Transform dab in view.m_yaogaoContainer)
			{
				dab.GetComponent<SpriteRenderer>().enabled = false;
				dab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
			}
			view.m_lazhisContainer = Sprites("lazhis", v, 8, i => s_strips[i]);
			view.m_lazhiSprites = new Sprite[4];
			// The four strip pictures load from Lv4/lazhi/1..4 into indexes 0..3.
			for (int i = 0; i < 4; i++) view.m_lazhiSprites[i] = Resources.Load<Sprite>("Lv4/lazhi/" + (i + 1));
			view.m_bowlTip = B.Go("bowlTip", v).AddComponent<FingerMoveTipController>();
			view.m_bowlTip.m_fingerTip = B.Sprite("finger", view.m_bowlTip.transform, s_strips[0].x, s_strips[0].y).transform;
			// The end point sits 2.5 to the right of the bowl tip, in the tip's own space.
			view.m_bowlTip.m_endPosTF = B.Go("end", view.m_bowlTip.transform, 2.5f, 0).transform;

			Canvas canvas = B.Canvas("Canvas");
			canvas.tag = "Canvas";
			Lv4UIController ui = canvas.gameObject.AddComponent<Lv4UIController>();
			view.m_spaUI = ui;
			ui.m_spaView = view;
			// This must run before any tool is added, because Tool and TapTool put their buttons
			// in ui.m_toolSideBar, which it creates.
			Salon.Build(manager, view, ui);

			// the plate the strips go to: off screen at x 710, in at 250
			Image plate = B.Image("plate", canvas.transform, 710, 0, 240, 240);
			BoxCollider2D plateArea = plate.gameObject.AddComponent<BoxCollider2D>();
			// The collider is given the same 240 size as the image, and each strip's drop tool
			// lists it as its only target.
			plateArea.size = new Vector2(240, 240);
			ui.m_plate = plate.rectTransform;

			view.m_lazhiTools = new Transform[8];
			for (int i = 0; i < 8; i++)
			{
				Transform strip = view.m_lazhisContainer.GetChild(i);
				strip.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.5f);
				// Every strip starts inactive with its drag and drop components off, and nothing
				// in this method turns them on.
				strip.gameObject.AddComponent<SpriteDrag>().enabled = false;
				SpriteCollisionTriggerTool drop = strip.gameObject.AddComponent<SpriteCollisionTriggerTool>();
				drop.enabled = false;
				drop.cols = new Collider2D[] { plateArea };
				// drop is declared inside the loop body, so each listener captures its own strip's
				// tool rather than the last one.
				drop.onBeginDrag.AddListener(() => view.OnLazhiDragToolStart(drop));
				drop.onHover.AddListener(() => view.OnLazhiDragToolHoverPlate(drop));
				// the strip's own controller (its StartWork hides it 5 s later); nothing in the level calls it
				strip.gameObject.AddComponent<Lv4LazhiController>();
				strip.gameObject.SetActive(false);
				view.m_lazhiTools[i] = strip;
			}

			FoamTool foam;
			FoamCleanTool rinse = Salon.FoamAndRinse(view, 250, Grid(), "Lv4/foam", foams, out foam);
			// This second FoamTool sits on the rinse's object and uses the foam's check data, so
			// it tests the same grid of points but drops water prefabs instead.
			FoamTool drops = rinse.gameObject.AddComponent<FoamTool>();
			drops.checkData = foam.checkData;
			drops.foamPrefab = Resources.Load<Transform>("Lv4/water");
			drops.foamAddContainer = water;

			FoamCleanTool towel = Salon.Tool<FoamCleanTool>(ui, "Tool_towel", 130);
			// The towel clears only what the drops tool added, not the foam.
			towel.foamTools = new[] { drops };
			towel.onToolStart.AddListener(() => view.OnWaterCleanToolStart(towel));
			towel.onToolEnd.AddListener(() => view.OnWaterCleanToolEnd(towel));
			towel.onCleanProgress.AddListener(() => view.OnWaterCleanToolProgress(towel));
			towel.onCleanComplete.AddListener(() => view.OnWaterCleanToolComplete(towel));
			ui.m_towelTool = towel.transform;

			// No click is passed here because the listener needs tuomao.transform, which exists
			// only after the call returns.
			UITouchScale tuomao = TapTool(ui, "Tool_tuomao", 10, null);
			tuomao.onTouchClick.AddListener(() => view.OnTuomaolaToolTouch(tuomao.transform));
			ui.m_tuomaoTool = tuomao.transform;
			ui.m_lazhiTool = view.m_lazhiToolTop = TapTool(ui, "Tool_lazhi", -110, ui.ShowLazhiIcons).transform;

			CollisionTriggerTool yaogao = Salon.Tool<CollisionTriggerTool>(ui, "Tool_yaogao", -230);
			yaogao.collidersContainer = view.m_yaogaoContainer;
			yaogao.onToolStart.AddListener(() => view.OnYaogaoToolStart(yaogao));
			yaogao.onToolEnd.AddListener(view.OnYaogaoToolEnd);
			yaogao.onHoverCollisionsEvt.AddListener(() => view.OnYaogaoToolHover(yaogao));
			ui.m_yaogaoTool = yaogao.transform;

			// Setting first to 1 names the four icons "1".."4", with ids from Lv4LazhiIcons_1 to
			// Lv4LazhiIcons_4.
			ui.m_lv4LazhiIcons = Salon.Icons(ui, "Lv4LazhiIcons", 4, view.OnLazhiIconClick, 1);
		}

		// a tap tool whose picture is the child "Target" (the one ActiveTools greys)
		static UITouchScale TapTool(BaseSalonUI ui, string name, float y, UnityEngine.Events.UnityAction onClick)
		{
			UITouchScale touch = Salon.TapTool(ui, name, y, onClick);
			// The picture Salon.TapTool names "Image" is renamed so it matches the "Target" child
			// that drag tools have.
			touch.transform.Find("Image").name = "Target";
			return touch;
		}

		// a container of sprites named "1", "2", ... at the given points
		static Transform Sprites(string name, Transform parent, int count, System.Func<int, Vector2> at)
		{
			Transform container = B.Go(name, parent).transform;
			for (int i = 0; i < count; i++)
			{
				// For example, name "mao" and i 0 loads Lv4/mao/1 at s_strips[0].
				B.Sprite((i + 1).ToString(), container, at(i).x, at(i).y).sprite = Resources.Load<Sprite>("Lv4/" + name + "/" + (i + 1));
			}
			return container;
		}

		// the check points on the legs (foam and water), in the containers' units
		static ScribbleCheckData Grid()
		{
			ScribbleCheckData data = new ScribbleCheckData();
			// y runs -0.8..0.8 and x runs -1.2..1.2, both in 0.4 steps, giving 5 rows by 7
			// columns, so 35 points. The 0.81 and 1.21 bounds keep the last value even when
			// repeated float addition lands it slightly above 0.8 or 1.2.
			for (float y = -0.8f; y < 0.81f; y += 0.4f)
			{
				for (float x = -1.2f; x < 1.21f; x += 0.4f) data.checkPoints.Add(new Vector2(x, y));
			}
			data.gridSize = new Vector2(40, 40);
			return data;
		}
	}
}
