/*
 * Plays level 3 from its scene in the player's order: foam and rinse, three pimples, cream, oil
 * and then stones. Each helper replays one step, and the tests stack them to reach the step under
 * test. For the oil, the bottle is dragged to drop oil, a drag over View/oil rubs it in with the
 * hand, and then a popup opens where each tap on its point fills a bar; 20 taps finish it. For the
 * stones, four reveals fill the bar a quarter each, then the plate slides in and the stones are
 * dragged onto it. The last tick saves UnlockMapLevel 3 and shows the star; unless RateUsClicked
 * is set, a rate-us popup comes before the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 3, Tokyo body care, played step by step from the scene as the player does it.
	public class Lv3Tests
	{
		const string Bar = "Canvas/ToolSideBar/";

		/// <summary>
		/// F is a short name for Play.Find.
		/// </summary>
		static GameObject F(string path) { return Play.Find(path); }

		static void Drag(string tool, params string[] through)
		{
			List<Vector3> points = new List<Vector3>();
			foreach (string p in through) points.Add(Host.Centre(F(p)));
			Host.Drag(F(tool), points);
		}

		static bool Ticked(string tool)
		{
			Transform tick = F(Bar + tool).transform.Find("FinishTick");
			return tick != null && tick.gameObject.activeInHierarchy;
		}

		static bool CanDrag(string tool) { return F(Bar + tool).GetComponent<UGUIDrag>().enabled; }

		static void Start()
		{
			Play.Start("Lv3");
			Host.Run(3);
		}

		static void Foam()
		{
			Host.DragOver(F(Bar + "Tool_foam"), F("View/body"));
			Host.Run(1);
			Host.DragOver(F(Bar + "Tool_foamClean"), F("View/body"));
			Host.Run(1);
		}

		/// <summary>
		/// Pimples are numbered 1 to 3 here; first lets a test squeeze pimple 1 itself and then
		/// finish with Pimples(2).
		/// </summary>
		static void Pimples(int first = 1)
		{
			for (int i = first; i <= 3; i++)
			{
				Drag(Bar + "Tool_ance", "View/pimples/" + i);
				Host.Run(2);
				Host.Drag(F("Canvas/AncePopup/container/ance"), new[] { new Vector3(1, 0, 0) });
				Host.Run(3);
			}
		}

		static void Cream()
		{
			// The cream is dragged across all three spots in one stroke.
			Drag(Bar + "Tool_anceCream", "View/anceCream/1", "View/anceCream/2", "View/anceCream/3");
			Host.Run(3);
		}

		// the bottle drops the oil, the hand rubs it in, the popup opens
		static void DropAndRub()
		{
			Drag(Bar + "Tool_oil", "View/oil");
			Host.Run(3.5f);
			// Dragging View/oil over itself is the rubbing that opens the popup.
			Host.DragOver(F("View/oil"), F("View/oil"));
			Host.Run(3);
		}

		static void TapPoint(int times)
		{
			for (int i = 0; i < times; i++)
			{
				Play.Tap("Canvas/Lv3OilPopupGame/container/touch");
				// Each tap is given 0.6 seconds before the next.
				Host.Run(0.6f);
			}
		}

		static void Oil()
		{
			DropAndRub();
			TapPoint(20);
			Host.Run(2);
		}

		static void Stones()
		{
			for (int i = 1; i <= 4; i++)
			{
				Drag(Bar + "Tool_stone", "View/stones/" + i);
				Host.Run(1);
			}
			// The 6-second wait lets the plate arrive before the stones can be dragged, and the
			// 1.5 seconds let the last stone give its tick.
			Host.Run(6);
			for (int i = 1; i <= 4; i++) Drag("View/stones/" + i, "Canvas/plate");
			Host.Run(1.5f);
		}

		[Fact]
		public void FoamThenRinseTakesTheDirtAwayAndTicks()
		{
			Start();
			Host.DragOver(F(Bar + "Tool_foam"), F("View/body"));
			// The voice line and more than 30 foam pieces come during the drag itself, before any
			// wait.
			Assert.True(Play.Heard("VO/25"));
			Assert.True(F("View/foams").transform.childCount > 30);
			Host.Run(1);
			Assert.False(F(Bar + "Tool_foam").activeSelf);
			Host.DragOver(F(Bar + "Tool_foamClean"), F("View/body"));
			Host.Run(1);
			Assert.True(Play.Heard("VO/11"));
			// The rinse removes the dirt's paint canvas altogether.
			Assert.Null(Host.Find("View/dirtyPaintCanvas"));
			Assert.True(Ticked("Tool_foamClean"));
			Assert.True(CanDrag("Tool_ance"));
			// Only the tweezers open after the rinse; the cream stays locked until the pimples are
			// done.
			Assert.False(CanDrag("Tool_anceCream"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SqueezedPimplesLeaveTheCreamSpotAndTick()
		{
			Start();
			Foam();
			Drag(Bar + "Tool_ance", "View/pimples/1");
			Assert.True(Play.Heard("VO/26"));
			Host.Run(2);
			Assert.True(F("Canvas/AncePopup").activeInHierarchy);
			Assert.False(Ticked("Tool_ance"));
			Host.Drag(F("Canvas/AncePopup/container/ance"), new[] { new Vector3(1, 0, 0) });
			Host.Run(3);
			Assert.Null(Host.Find("Canvas/AncePopup"));
			Assert.False(F("View/pimples/1").activeSelf);
			// Squeezing pimple 1 shows the finish mark on cream spot 1 only.
			Assert.True(F("View/anceCream/1/finish").activeSelf);
			Assert.False(F("View/anceCream/2/finish").activeSelf);
			Pimples(2);
			Assert.True(F("View/anceCream/3/finish").activeSelf);
			Assert.True(Ticked("Tool_ance"));
			Assert.True(CanDrag("Tool_anceCream"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CreamShowsOnEachSpotThenFadesAndTicks()
		{
			Start();
			Foam();
			Pimples();
			Drag(Bar + "Tool_anceCream", "View/anceCream/1", "View/anceCream/2", "View/anceCream/3");
			// The cream shows on each spot at once, but its voice line, the fade to alpha 0 and
			// the hidden finish marks come only after 3 seconds.
			for (int i = 1; i <= 3; i++) Assert.True(F("View/anceCream/" + i).GetComponent<SpriteRenderer>().enabled);
			Assert.False(Play.Heard("VO/28"));
			Host.Run(3);
			Assert.True(Play.Heard("VO/28"));
			SpriteRenderer spot = F("View/anceCream/2").GetComponent<SpriteRenderer>();
			Assert.Equal(0f, spot.color.a);
			Assert.False(F("View/anceCream/2/finish").activeSelf);
			Assert.True(Ticked("Tool_anceCream"));
			Assert.True(CanDrag("Tool_oil"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OilDropsIsRubbedInThenTheTappedPointFillsTheBar()
		{
			Start();
			Foam();
			Pimples();
			Cream();
			Drag(Bar + "Tool_oil", "View/oil");
			Host.Run(3.5f);
			Assert.True(Play.Heard("Project/oil"));
			Assert.True(F("View/oil/Drop/2").GetComponent<SpriteRenderer>().enabled);
			Assert.True(F(Bar + "Tool_oil").GetComponent<ScribbleTool>().enabled);
			Assert.True(F("Canvas/hand").activeSelf);
			Host.DragOver(F("View/oil"), F("View/oil"));
			// Rubbing makes the popup scale out from the second oil drop.
			Assert.Same(F("View/oil/Drop/2").transform, F("Canvas/Lv3OilPopupGame").GetComponent<BasePopUp>().scaleCenter);
			Host.Run(3);
			Assert.True(Play.Heard("VO/29"));
			TapPoint(10);
			// Ten taps give 0.5, and twenty taps finish the popup; the tick waits for the popup to
			// be destroyed.
			Assert.Equal(0.5f, F("Canvas/Lv3OilPopupGame/container/progress").GetComponent<ProgressBar>().progress);
			Assert.False(Ticked("Tool_oil"));
			TapPoint(10);
			Host.Run(2);
			Assert.Null(Host.Find("Canvas/Lv3OilPopupGame"));
			Assert.True(Ticked("Tool_oil"));
			Assert.True(CanDrag("Tool_stone"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OilPopupClosedUnfinishedLetsTheChildRubAgain()
		{
			Start();
			Foam();
			Pimples();
			Cream();
			DropAndRub();
			TapPoint(3);
			// Closing after three taps gives no tick and hides the hand. Dropping the oil again
			// brings the hand back, and the popup must then be finished with 20 taps.
			Play.Tap("Canvas/Lv3OilPopupGame/container/BtnClose");
			Host.Run(3);
			Assert.Null(Host.Find("Canvas/Lv3OilPopupGame"));
			Assert.False(Ticked("Tool_oil"));
			Assert.False(F("Canvas/hand").activeSelf);
			Drag(Bar + "Tool_oil", "View/oil");
			Host.Run(3.5f);
			Assert.True(F("Canvas/hand").activeSelf);
			Host.DragOver(F("View/oil"), F("View/oil"));
			Host.Run(3);
			TapPoint(20);
			Host.Run(2);
			Assert.True(Ticked("Tool_oil"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StonesRevealedThenPutOnThePlateFinishTheLevel()
		{
			Start();
			Foam();
			Pimples();
			Cream();
			Oil();
			Drag(Bar + "Tool_stone", "View/stones/1");
			Assert.True(F("View/stoneTips/4").activeSelf);
			Host.Run(1);
			Assert.True(F("View/stones/1").GetComponent<SpriteRenderer>().enabled);
			Assert.False(F("View/stones/2").GetComponent<SpriteRenderer>().enabled);
			// One revealed stone of four gives 0.25 on the bar, and stone tip 4 is shown while the
			// stones are being revealed.
			Assert.Equal(0.25f, F("Canvas/ProgressBar").GetComponent<ProgressBar>().progress);
			for (int i = 2; i <= 4; i++)
			{
				Drag(Bar + "Tool_stone", "View/stones/" + i);
				Host.Run(1);
			}
			Assert.True(Play.Heard("VO/30"));
			Assert.False(F("View/stoneTips/4").activeSelf);
			// Revealed stones cannot be dragged until the plate has slid in.
			Assert.False(F("View/stones/1").GetComponent<SpriteDrag>().enabled);
			Host.Run(6);
			Assert.Equal(250f, ((RectTransform)F("Canvas/plate").transform).anchoredPosition.x);
			Assert.True(F("View/stones/1").GetComponent<SpriteDrag>().enabled);
			for (int i = 1; i <= 4; i++) Drag("View/stones/" + i, "Canvas/plate");
			Assert.Equal(4, F("Canvas/plate").transform.childCount);
			// All four stones on the plate do not save the unlock at once; it is saved 1.5 seconds
			// later with the tick.
			Assert.Equal(0, PlayerPrefs.GetInt("UnlockMapLevel", 0));
			Host.Run(1.5f);
			Assert.True(Ticked("Tool_stone"));
			Assert.Equal(3, PlayerPrefs.GetInt("UnlockMapLevel", 0));
			Assert.True(F("Canvas/MenuList/Btn_finish").activeSelf);
			ParticleSystem star = F("Lv3Manager/starBlinkSmall").GetComponent<ParticleSystem>();
			Assert.True(star.isPlaying);
			Assert.Equal(F("Canvas/MenuList/Btn_finish").transform.position, star.transform.position);
			Assert.Empty(Host.Errors);
		}

		// the level's end: the rate-us popup 2 s after the last tick; however it closes, the map loads
		[Theory]
		[InlineData("BtnClose")]
		[InlineData("Btns/BtnRateus")]
		[InlineData("Btns/BtnWhy", "Btns/BtnNotnow")]
		public void RateUsHoweverClosedGoesOnToTheMap(params string[] buttons)
		{
			Start();
			Foam();
			Pimples();
			Cream();
			Oil();
			Stones();
			// The 2.5-second wait passes the popup's 2-second delay. The third case taps Why and
			// then Not now, and every case stays in Lv3 right after the taps and reaches the map
			// within 8 seconds.
			Host.Run(2.5f);
			foreach (string b in buttons) Play.Tap("Canvas/RateUsPopUp/container/" + b);
			Assert.Equal("Lv3", Host.ActiveScene);
			Host.Run(8);
			Assert.Equal("Map", Host.ActiveScene);
		}

		[Fact]
		public void AlreadyRatedGoesStraightOnToTheMap()
		{
			Start();
			// Setting RateUsClicked after the scene opens is enough to skip the popup at the
			// level's end.
			PlayerPrefs.SetInt("RateUsClicked", 1);
			Foam();
			Pimples();
			Cream();
			Oil();
			Stones();
			Host.Run(2.5f);
			Assert.Null(Host.Find("Canvas/RateUsPopUp"));
			Host.Run(8);
			Assert.Equal("Map", Host.ActiveScene);
		}
	}
}
