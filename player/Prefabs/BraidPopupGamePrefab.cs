/*
 * Builds the braid popup's tree and fills every field and listener its controller uses. The
 * container holds two stages: the select stage with four braid buttons, left visible, and the
 * slide stage, wired and then hidden. On the slide stage the comb's CollisionTriggerTool reports
 * hovers over the two colliders and tool start and end to the controller. A finger tip, a close
 * button with an OK mark, and a star particle complete the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player.Prefabs
{
	// Resources "BraidPopupGame": pick a braid, then comb it from its top collider to its bottom one, six passes a stage.
	public static class BraidPopupGamePrefab
	{
		public static GameObject Build()
		{
			BraidPopupGameController popup = Popup.Build<BraidPopupGameController>("BraidPopupGame");
			popup.m_selectContent = Player.Build.Ui("select", popup.container, 0, 0, 640, 480).transform;
			for (int i = 1; i <= 4; i++)
			{
				// x = -240 + (i - 1) * 160 gives -240, -80, 80, 240 for i = 1..4, so the four
				// buttons are spaced evenly around the centre.
				Image item = Popup.Image(popup, "select/" + i, -240 + (i - 1) * 160, 0);
				item.sprite = Resources.Load<Sprite>("Lv2/braid_popup/select/" + i);
				// item is declared inside the loop, so each listener captures its own button's
				// transform.
				item.gameObject.AddComponent<Button>().onClick.AddListener(() => popup.OnSelectClick(item.transform));
			}

			Transform slide = popup.m_slideContent = Player.Build.Ui("slide", popup.container, 0, 0, 640, 480).transform;
			popup.m_slide1 = Player.Build.Image("1", slide, 0, 0, 200, 400).transform;
			popup.m_slide2 = Player.Build.Image("2", slide, 0, 0, 200, 400).transform;
			popup.m_slide3 = Player.Build.Image("3", slide, 0, 0, 200, 400).transform;
			// Only slide 1 starts visible.
			popup.m_slide2.gameObject.SetActive(false);
			popup.m_slide3.gameObject.SetActive(false);
			popup.m_collider1 = Player.Build.Ui("collider1", slide, 0, 150, 200, 40).AddComponent<BoxCollider2D>();
			// The size is in the same local pixel units as the rect, so the collider covers the
			// 200×40 strip at y = 150; collider2 mirrors it at y = -150.
			popup.m_collider1.size = new Vector2(200, 40);
			popup.m_collider2 = Player.Build.Ui("collider2", slide, 0, -150, 200, 40).AddComponent<BoxCollider2D>();
			popup.m_collider2.size = new Vector2(200, 40);

			// the comb: its tip is where the finger holds it
			Image tool = Player.Build.Image("tool", slide, 250, 0);
			// The touch Image is fully transparent, so it still takes raycasts while only the comb
			// child is seen.
			tool.color = new Color(1, 1, 1, 0);
			UGUIDrag drag = tool.gameObject.AddComponent<UGUIDrag>();
			Image comb = Player.Build.Image("Target", tool.transform);
			comb.sprite = Resources.Load<Sprite>("Lv2/braid_popup/comb");
			drag.dragTarget = comb.transform;
			drag.triggerRadius = 0.1f;
			CollisionTriggerTool ctt = tool.gameObject.AddComponent<CollisionTriggerTool>();
			ctt.colliders = new Collider2D[] { popup.m_collider1, popup.m_collider2 };
			ctt.onHoverCollisionsEvt.AddListener(() => popup.OnToolHover(ctt));
			ctt.onToolStart.AddListener(popup.OnToolStart);
			ctt.onToolEnd.AddListener(popup.OnToolEnd);
			popup.m_tool = tool.transform;
			// Hidden only after every reference and listener is wired, so the popup opens on the
			// select stage.
			slide.gameObject.SetActive(false);

			popup.m_dragToolTip = Player.Build.Ui("dragToolTip", popup.container).AddComponent<FingerMoveTipController>();
			Image finger = Player.Build.Image("finger", popup.m_dragToolTip.transform, 250, 0);
			// The finger ignores raycasts, so it cannot take touches meant for the comb.
			finger.raycastTarget = false;
			popup.m_dragToolTip.m_fingerTip = finger.transform;
			// The end point (0, 150) is collider1's place, so the tip shows a move from the comb
			// at (250, 0) to the top collider.
			popup.m_dragToolTip.m_endPosTF = Player.Build.Go("end", popup.m_dragToolTip.transform, 0, 150).transform;

			Image close = Popup.Button(popup, "BtnClose", 290, 210, popup.OnClickClose);
			popup.m_closeImage = Player.Build.Image("close", close.transform).transform;
			popup.m_closeOK = Player.Build.Image("ok", close.transform).transform;
			// The close button starts with only its plain image showing.
			popup.m_closeOK.gameObject.SetActive(false);
			popup.m_starBlinkSmall = Player.Build.Particle("starBlinkSmall", popup.container);
			return popup.gameObject;
		}
	}
}
