/*
 * Plays level 2 from its scene through the player's input. The steps are washing with foam and
 * rinse, then the dryer, then the hair-style and headwear icon bars and the braid popup. Washed
 * and Dried build the start state most tests share, Pick taps a side bar tool and one of its
 * icons, and Comb turns a number of passes into one drag between the braid popup's two colliders.
 * In these tests a tool ticks when its icon bar closes, when another tool's bar opens, or when the
 * braid popup finishes. The fifth tick saves UnlockMapLevel 2, and the map loads two seconds
 * later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 2 (Beijing hair), played from its scene step by step through the player's input.
	public class Lv2Tests
	{
		const string Popup = "BraidPopupGame/container/";

		/// <summary>
		/// Looked up again on each use, so it follows whatever the scene holds at that moment.
		/// </summary>
		static GameObject Hair { get { return Play.Find("View/hair"); } }

		static string Sprite(string path)
		{
			return Play.Find(path).GetComponent<SpriteRenderer>().sprite.name;
		}

		static bool Ticked(string tool)
		{
			// Paths here have no Canvas prefix; a missing or hidden FinishTick counts as not
			// ticked.
			GameObject tick = Host.Find("ToolSideBar/" + tool + "/FinishTick");
			return tick != null && tick.activeInHierarchy;
		}

		// foam over the hair, then rinse it
		static void Washed()
		{
			Play.Start("Lv2");
			Host.Run(3);
			Host.DragOver(Play.Find("ToolSideBar/Tool_foam"), Hair);
			Host.Run(1);
			Host.DragOver(Play.Find("ToolSideBar/Tool_foamClean"), Hair);
			Host.Run(1);
		}

		// then the dryer, put on the hair and let go at once
		static void Dried()
		{
			Washed();
			// A one-point drag drops the dryer on the hair's centre and lets go at once; the
			// 7-second wait covers the 6-second blocked drying.
			Host.Drag(Play.Find("ToolSideBar/Tool_dryer"), new[] { Host.Centre(Hair) });
			Host.Run(7);
		}

		// taps a side bar tool, then an icon of its bar
		static void Pick(string tool, string icons, int icon)
		{
			Play.Tap("ToolSideBar/" + tool);
			Host.Run(1);
			// Icons are named by their index under the tool's bar in SideBar2nd.
			Play.Tap("SideBar2nd/" + icons + "/" + icon);
			Host.Run(1);
		}

		static void CloseBar()
		{
			// Closing the second bar ticks the tool whose icon bar was open.
			Play.Tap("SideBar2nd/Close");
			Host.Run(1);
		}

		// the comb from the braid's top collider to its bottom one, `passes` times in one drag
		static void Comb(int passes)
		{
			// Points go top, bottom, top, bottom; Comb(3) makes six points, three strokes in a
			// single drag.
			List<Vector3> points = new List<Vector3>();
			for (int i = 0; i < passes; i++)
			{
				points.Add(Host.Centre(Play.Find(Popup + "slide/collider1")));
				points.Add(Host.Centre(Play.Find(Popup + "slide/collider2")));
			}
			Host.Drag(Play.Find(Popup + "slide/tool"), points);
			Host.Run(0.5f);
		}

		static void Braid(int index)
		{
			Play.Tap("ToolSideBar/Tool_braid");
			Host.Run(2);
			Play.Tap(Popup + "select/" + index);
			Host.Run(0.5f);
			// Twelve passes reach the braid's last stage (5, then 1, then 6 more in the braid
			// test), and the 4-second wait lets the popup close and give its tick.
			Comb(12);
			Host.Run(4);
		}

		[Fact]
		public void FoamThenRinseTicksAndFreesTheDryer()
		{
			Play.Start("Lv2");
			Host.Run(3);
			// The dryer is locked until the rinse ticks.
			Assert.False(Play.Find("ToolSideBar/Tool_dryer").GetComponent<UGUIDrag>().enabled);
			Host.DragOver(Play.Find("ToolSideBar/Tool_foam"), Hair);
			Host.Run(1);
			Assert.True(Play.Heard("VO/19-Love bubbles"));
			// The foam hides the messy hair sprite and swaps the foam tool for the rinse tool.
			Assert.Equal(0, Play.Find("View/messyHair").GetComponent<SpriteRenderer>().color.a);
			Assert.False(Play.Find("ToolSideBar/Tool_foam").activeSelf);
			Assert.True(Play.Find("ToolSideBar/Tool_foamClean").activeInHierarchy);
			Assert.False(Ticked("Tool_foamClean"));

			Host.DragOver(Play.Find("ToolSideBar/Tool_foamClean"), Hair);
			Host.Run(1);
			Assert.Equal(0, Play.Find("View/foams").transform.childCount);
			// The rinse leaves the wet look at alpha 1; only the dryer clears it.
			Assert.Equal(1, Play.Find("View/water").GetComponent<SpriteRenderer>().color.a);
			Assert.True(Ticked("Tool_foamClean"));
			Assert.True(Play.Find("ToolSideBar/Tool_dryer").GetComponent<UGUIDrag>().enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DryerLetGoAtOnceStillDriesBlockedSixSecondsThenTicks()
		{
			Washed();
			Host.Drag(Play.Find("ToolSideBar/Tool_dryer"), new[] { Host.Centre(Hair) });
			// One second in, the block layer is up, the dryer hair replaces the normal hair, and
			// the style tools are still locked.
			Host.Run(1);
			Assert.NotNull(Host.Find("BlockLayer2"));
			Assert.True(Play.Find("View/dryerHair").GetComponent<SpriteRenderer>().enabled);
			Assert.False(Hair.GetComponent<SpriteRenderer>().enabled);
			Assert.False(Play.Find("ToolSideBar/Tool_hairStyle").GetComponent<UITouchScale>().enabled);
			Host.Run(4);
			Assert.True(Play.Heard("VO/20-Emmm~ Nice!"));
			Assert.False(Ticked("Tool_dryer"));

			// Six seconds after the drop the block is gone, the water alpha is 0 and the tick is
			// given. The dryer locks, and the three styling tools open.
			Host.Run(2);
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.Equal(0, Play.Find("View/water").GetComponent<SpriteRenderer>().color.a);
			Assert.True(Ticked("Tool_dryer"));
			Assert.False(Play.Find("ToolSideBar/Tool_dryer").GetComponent<UGUIDrag>().enabled);
			foreach (string tool in new[] { "Tool_hairStyle", "Tool_headwear", "Tool_braid" })
			{
				Assert.True(Play.Find("ToolSideBar/" + tool).GetComponent<UITouchScale>().enabled);
			}
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HairStyleLoadsThePickAndTicksWhenItsBarCloses()
		{
			Dried();
			Pick("Tool_hairStyle", "Lv2HairIcons", 5);
			Assert.True(Play.Heard("VO/21-Choose a hai"));
			// Icon 5 loads hair sprite 5 and saves HAIR_INDEX 5; while a pick is made, the Close
			// button shows the ok sprite.
			Assert.Equal("Lv2/hair/faxing_5.png", Sprite("View/hair"));
			Assert.Equal(5, DatabaseKit.GetIndex("HAIR_INDEX"));
			Assert.Equal("UI/ok", Play.Find("SideBar2nd/Close").GetComponent<Image>().sprite.name);
			Assert.False(Ticked("Tool_hairStyle"));
			CloseBar();
			Assert.True(Ticked("Tool_hairStyle"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeadwearSwapsTheHairVariantAndZeroTakesItOff()
		{
			Dried();
			Pick("Tool_hairStyle", "Lv2HairIcons", 2);
			Pick("Tool_headwear", "Lv2HeadwearIcons", 3);
			Assert.True(Play.Heard("VO/22-Wow, so many"));
			Assert.Equal("Lv2/headwear/tool_headdress_3.png", Sprite("View/headwear"));
			Assert.True(Play.Find("View/headwear").GetComponent<SpriteRenderer>().enabled);
			// With hair 2, headwear 3 switches the hair to its _1 variant, while headwear 5 keeps
			// the plain hair 2. Icon 0 hides the headwear and saves index 0.
			Assert.Equal("Lv2/hair/faxing_2_1.png", Sprite("View/hair"));

			Play.Tap("SideBar2nd/Lv2HeadwearIcons/5");
			Host.Run(1);
			Assert.Equal("Lv2/hair/faxing_2.png", Sprite("View/hair"));
			Play.Tap("SideBar2nd/Lv2HeadwearIcons/0");
			Host.Run(1);
			Assert.False(Play.Find("View/headwear").GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(0, DatabaseKit.GetIndex("HEADWEAR_INDEX"));
			CloseBar();
			Assert.True(Ticked("Tool_headwear"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SwitchingToAnotherIconBarClosesThePickedOne()
		{
			Dried();
			Pick("Tool_hairStyle", "Lv2HairIcons", 3);
			// Opening the headwear bar ticks the hair style without a Close tap, but the headwear
			// itself is not ticked until its own bar closes.
			Play.Tap("ToolSideBar/Tool_headwear");
			Host.Run(1);
			Assert.True(Ticked("Tool_hairStyle"));
			Assert.False(Ticked("Tool_headwear"));
		}

		[Fact]
		public void BraidIsCombedToItsLastStageThenShownOnTheModel()
		{
			Dried();
			Play.Tap("ToolSideBar/Tool_braid");
			Host.Run(2);
			Assert.True(Play.Heard("VO/23-Let's choose"));
			Play.Tap(Popup + "select/3");
			Host.Run(0.5f);
			// Choosing braid 3 loads that braid's stage sprites into the slide.
			Assert.Equal("Lv2/braid_popup/slide/3/state1_3.png", Play.Find(Popup + "slide/1").GetComponent<Image>().sprite.name);

			// Five passes stay on stage 1, the sixth moves to stage 2 and six more reach stage 3
			// with the ok mark and the complete sound. The tick waits for the popup to close.
			Comb(5);
			Assert.True(Play.Find(Popup + "slide/1").activeSelf);
			Comb(1);
			Assert.True(Play.Find(Popup + "slide/2").activeSelf);
			Comb(6);
			Assert.True(Play.Find(Popup + "slide/3").activeSelf);
			Assert.True(Play.Find(Popup + "BtnClose/ok").activeSelf);
			Assert.True(Play.Heard("Sound/tool_complete"));
			Assert.False(Ticked("Tool_braid"));

			Host.Run(4);
			Assert.Null(Host.Find("BraidPopupGame"));
			Assert.True(Play.Find("View/braid").activeSelf);
			Assert.Equal("Lv2/braid_popup/slide/3/state3_3.png", Sprite("View/braid"));
			Assert.True(Play.Heard("VO/24-Fabulous"));
			Assert.True(Ticked("Tool_braid"));
			Assert.Equal(3, DatabaseKit.GetIndex("BRAID_INDEX"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FifthTickUnlocksTheLevelShowsTheStarAndOpensTheMap()
		{
			Dried();
			Pick("Tool_hairStyle", "Lv2HairIcons", 1);
			CloseBar();
			Pick("Tool_headwear", "Lv2HeadwearIcons", 1);
			CloseBar();
			// Wash, dryer, hair style and headwear make four ticks, so nothing is saved before the
			// braid.
			Assert.False(PlayerPrefs.HasKey("UnlockMapLevel"));
			Braid(1);
			Assert.Equal(2, PlayerPrefs.GetInt("UnlockMapLevel"));
			Transform finish = Play.Find("MenuList/Btn_finish").transform;
			Assert.True(finish.gameObject.activeInHierarchy);
			ParticleSystem star = Play.Find("Lv2Manager/starBlinkSmall").GetComponent<ParticleSystem>();
			Assert.True(star.isPlaying);
			Assert.Equal(finish.position, star.transform.position);
			Assert.Equal("Lv2", Host.ActiveScene);
			Assert.Empty(Host.Errors);

			Host.Run(2);
			Assert.Equal("Map", Host.ActiveScene);
		}

		[Fact]
		public void SavedIndicesAreTheLastPicksForLevelsSixAndSeven()
		{
			Dried();
			Pick("Tool_hairStyle", "Lv2HairIcons", 6);
			// A second tap on the same bar changes the pick; the saved values are the last picks:
			// hair 4, headwear 0, braid 4.
			Play.Tap("SideBar2nd/Lv2HairIcons/4");
			Pick("Tool_headwear", "Lv2HeadwearIcons", 2);
			Play.Tap("SideBar2nd/Lv2HeadwearIcons/0");
			CloseBar();
			Braid(4);

			// The indices are read after the map is restarted, not from the level still in play.
			Play.Restart("Map");
			Assert.Equal(4, DatabaseKit.GetIndex("HAIR_INDEX"));
			Assert.Equal(0, DatabaseKit.GetIndex("HEADWEAR_INDEX"));
			Assert.Equal(4, DatabaseKit.GetIndex("BRAID_INDEX"));
		}
	}
}
