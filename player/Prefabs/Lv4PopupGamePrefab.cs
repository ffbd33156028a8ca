/*
 * Builds the wax popup's tree and wires each part to Lv4PopupGame. The honey, lemon, sugar and
 * stirrer tools share one target, the bowl's collider. The bowl is itself a tool whose target is
 * the heating box's collider, and its dragging is turned off when it is built. Each animation is a
 * stack of frame images in which only the first starts active; pours, bowl drops, progress,
 * buttons and the OK mark start hidden. The five finger tips are made last because they copy world
 * positions from objects already placed.
 */
using UnityEngine;
using UnityEngine.UI;
using B = Player.Build;

namespace Player.Prefabs
{
	// Resources "Lv4PopupGame": the wax. Honey, lemon and sugar into the bowl, the stirrer, the bowl into the
	// heating box, ON and OFF.
	public static class Lv4PopupGamePrefab
	{
		public static GameObject Build()
		{
			Lv4PopupGame popup = Popup.Build<Lv4PopupGame>("Lv4PopupGame", "Lv4/popup/bg.png", "Lv4/popup/box.png",
				"Lv4/popup/cover.png", "Lv4/popup/inner.png", "Lv4/popup/donghua/jiaoban/jbj_01.png",
				"Lv4/popup/donghua/jiaoban/jbj_02.png", "Lv4/popup/donghua/jiaoban/jbj_03.png",
				"Lv4/popup/donghua/weibolu/1.png", "Lv4/popup/donghua/weibolu/2.png",
				"Lv4/popup/donghua/weibolu/3.png", "Lv4/popup/donghua/weibolu/4.png");
			Transform c = popup.container;
			popup.m_bg = B.Image("bg", c, 0, 0, 640, 480);

			// the heating box: its frames "1" (shut) to "4" (open), the bowl inside it
			popup.m_box = B.Image("box", c, 170, -40, 200, 160);
			// The box collider is the bowl tool's target, so it must exist before the bowl is
			// built.
			BoxCollider2D box = popup.m_box.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(200, 160);
			popup.m_inner = B.Image("inner", popup.m_box.transform, 0, 0, 160, 120);
			popup.m_boxBowlAnim = B.Image("boxBowl", popup.m_box.transform, 0, -20, 120, 60).transform;
			popup.m_boxBowlAnim.gameObject.SetActive(false);
			popup.m_boxAnim = B.Ui("boxAnim", popup.m_box.transform, 0, 0, 200, 160).transform;
			popup.m_weibolu1 = Frame(popup.m_boxAnim, "1", true);
			popup.m_weibolu2 = Frame(popup.m_boxAnim, "2", false);
			popup.m_weibolu3 = Frame(popup.m_boxAnim, "3", false);
			popup.m_weibolu4 = Frame(popup.m_boxAnim, "4", false);
			popup.m_cover = B.Image("cover", popup.m_box.transform, 0, 70, 200, 30);
			popup.m_boxBowlAnimFinishPosition = B.Go("bowlFinish", c, 0, 60).transform;

			// the bowl (the drop target of the ingredients and the stirrer), and the drops that show in it
			popup.m_bowl = Tool(popup, "bowl", -80, -80, box, null).transform;
			popup.m_bowl.GetComponent<UGUIDrag>().enabled = false;
			// The bowl's collider is the target of the four tools built below, so it must exist
			// before them.
			BoxCollider2D bowl = popup.m_bowl.gameObject.AddComponent<BoxCollider2D>();
			bowl.size = new Vector2(160, 100);
			CollisionTriggerTool bowlTool = popup.m_bowl.GetComponent<CollisionTriggerTool>();
			bowlTool.onHoverCollisionsEvt.AddListener(() => popup.OnBowlToolHoverBox(bowlTool));
			// The drops are children of the bowl's carried picture, so they sit in the bowl and
			// move with it. The drops sit at x = -30, 0 and 30.
			Transform inBowl = popup.m_bowl.GetComponent<UGUIDrag>().dragTarget;
			popup.m_bowlDrop1 = Hidden(B.Image("1", inBowl, -30, 0, 40, 40).transform);
			popup.m_bowlDrop2 = Hidden(B.Image("2", inBowl, 0, 0, 40, 40).transform);
			popup.m_bowlDrop3 = Hidden(B.Image("3", inBowl, 30, 0, 40, 40).transform);

			popup.m_fengmiAnim = Pour(c, "honeyAnim");
			popup.m_ningmengAnim = Pour(c, "lemonAnim");
			popup.m_shatangAnim = Pour(c, "sugarAnim");
			popup.m_jiaobanAnim = Hidden(B.Ui("stirAnim", c, -80, -40, 120, 120).transform);
			popup.m_jiaoban1 = Frame(popup.m_jiaobanAnim, "1", true);
			popup.m_jiaoban2 = Frame(popup.m_jiaobanAnim, "2", false);
			popup.m_jiaoban3 = Frame(popup.m_jiaobanAnim, "3", false);

			CollisionTriggerTool honey = Tool(popup, "Tool_honey", -250, 150, bowl, null);
			honey.onHoverCollisionsEvt.AddListener(() => popup.OnFengmiToolHover(honey));
			CollisionTriggerTool lemon = Tool(popup, "Tool_lemon", -250, 40, bowl, null);
			lemon.onHoverCollisionsEvt.AddListener(() => popup.OnNingmengToolHover(lemon));
			CollisionTriggerTool sugar = Tool(popup, "Tool_sugar", -250, -70, bowl, null);
			sugar.onHoverCollisionsEvt.AddListener(() => popup.OnShatangToolHover(sugar));
			// Only the stirrer names its carried picture "Target"; the others default to "Image".
			CollisionTriggerTool stir = Tool(popup, "Tool_stir", -250, -180, bowl, "Target");
			stir.onHoverCollisionsEvt.AddListener(() => popup.OnJiaobanToolHover(stir));
			popup.m_fengmiTool = honey.transform;
			popup.m_ningTool = lemon.transform;
			popup.m_tangTool = sugar.transform;
			popup.m_jiaobanTool = stir.transform;

			// Hidden returns the same transform, so the ProgressBar is added to the hidden object.
			popup.m_progress = Hidden(B.Image("progress", c, 170, 80, 200, 20).transform).gameObject.AddComponent<ProgressBar>();
			popup.m_progress.m_fill = B.Image("fill", popup.m_progress.transform, 0, 0, 200, 20);
			// Both buttons are built at the same spot (170, -150) and start hidden.
			popup.m_onBtn = Button(c, "btnOn", popup.onButtonOnClick);
			popup.m_offBtn = Button(c, "btnOff", popup.onButtonOffClick);
			popup.m_btnTip = Hidden(Mark("btnTip", c, 230, -150).transform);

			popup.m_shatangParticle = B.Particle("sugarParticle", c);
			popup.m_magicParticle = B.Go("magicParticle", c).AddComponent<Particle2DSystem>();

			popup.m_closeBtn = Popup.Button(popup, "btnClose", 280, 200, popup.OnClickClose).transform;
			popup.m_closeBtnImage = B.Image("Image", popup.m_closeBtn).transform;
			popup.m_closeBtnOK = Hidden(B.Image("OK", popup.m_closeBtn).transform);

			// Each tip runs from a tool's world position to the bowl's, and the last runs from the
			// bowl to the box.
			popup.m_fengmiDragTip = Tip(c, "honeyTip", honey.transform, popup.m_bowl);
			popup.m_ningDragTip = Tip(c, "lemonTip", lemon.transform, popup.m_bowl);
			popup.m_tangDragTip = Tip(c, "sugarTip", sugar.transform, popup.m_bowl);
			popup.m_driverDragTip = Tip(c, "stirTip", stir.transform, popup.m_bowl);
			popup.m_bowlDragTip = Tip(c, "bowlTip", popup.m_bowl, popup.m_box.transform);
			return popup.gameObject;
		}

		// a drag tool: an Image taking the touch, its UGUIDrag carrying the child picture (the trigger point), and a
		// CollisionTriggerTool hovering `target`
		static CollisionTriggerTool Tool(Lv4PopupGame popup, string name, float x, float y, Collider2D target, string picture)
		{
			Image image = B.Image(name, popup.container, x, y);
			image.color = new Color(1, 1, 1, 0);
			UGUIDrag drag = image.gameObject.AddComponent<UGUIDrag>();
			// A null picture name falls back to "Image".
			drag.dragTarget = B.Image(picture ?? "Image", image.transform).transform;
			CollisionTriggerTool tool = image.gameObject.AddComponent<CollisionTriggerTool>();
			tool.tool_default_Image = drag.dragTarget.GetComponent<Image>();
			// A single-element array: each tool hovers one collider.
			tool.colliders = new[] { target };
			return tool;
		}

		// where an ingredient pours: its picture "Image" over the bowl
		static Transform Pour(Transform c, string name)
		{
			Transform pour = B.Ui(name, c, -80, 40, 100, 100).transform;
			B.Image("Image", pour);
			return Hidden(pour);
		}

		static Image Frame(Transform anim, string name, bool shown)
		{
			Image frame = B.Image(name, anim, 0, 0, 120, 120);
			frame.gameObject.SetActive(shown);
			return frame;
		}

		/// <summary>
		/// Adapts the handler so it receives the button's own transform on click.
		/// </summary>
		static Transform Button(Transform c, string name, UnityEngine.Events.UnityAction<Transform> onClick)
		{
			Image image = B.Image(name, c, 170, -150, 80, 50);
			UITouchScale touch = image.gameObject.AddComponent<UITouchScale>();
			touch.onTouchClick.AddListener(() => onClick(image.transform));
			// Both buttons made here start hidden.
			return Hidden(image.transform);
		}

		// a finger showing a drag from one object to another
		static FingerMoveTipController Tip(Transform c, string name, Transform from, Transform to)
		{
			FingerMoveTipController tip = B.Go(name, c).AddComponent<FingerMoveTipController>();
			tip.m_fingerTip = Mark("finger", tip.transform, 0, 0).transform;
			// Setting the world position copies the source's placement whatever the parent. The
			// source must already be placed, as it is when Build calls Tip last.
			tip.m_fingerTip.position = from.position;
			tip.m_endPosTF = B.Go("end", tip.transform).transform;
			tip.m_endPosTF.position = to.position;
			return tip;
		}

		// a picture that takes no touch
		static Image Mark(string name, Transform parent, float x, float y)
		{
			Image image = B.Image(name, parent, x, y);
			image.raycastTarget = false;
			return image;
		}

		/// <summary>
		/// Returns its argument, so it can wrap a construction expression inline.
		/// </summary>
		static Transform Hidden(Transform t)
		{
			t.gameObject.SetActive(false);
			return t;
		}
	}
}
