/*
 * Drives level 4 through its scene with simulated drags and taps, running time between steps, and
 * checks what each tool leaves behind: sprites, active objects, heard clips, sidebar ticks and the
 * tick count. The helpers find objects by path under the sidebar and popup prefixes. PlayTo
 * replays the steps in order so each later test starts where the step before it ended, and tests
 * check that later tools stay unusable until the step before them ticks. Each test asserts that no
 * errors were recorded, except the last, which allows only coroutine-start errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 4, New York waxing, played from its scene step by step as the player plays it.
	public class Lv4Tests
	{
		/// <summary>
		/// Path prefixes for the sidebar tools and for the wax popup's container; helpers and tests
		/// join them to child names.
		/// </summary>
		const string Bar = "Canvas/ToolSideBar/";
		const string Pop = "Lv4PopupGame/container/";

		/// <summary>
		/// Drags with a single waypoint, the target's centre, while DragOver is handed the target
		/// object itself.
		/// </summary>
		static void Drag(string tool, string to)
		{
			Host.Drag(Play.Find(tool), new[] { Host.Centre(Play.Find(to)) });
		}

		static bool Active(string path) { return Play.Find(path).activeInHierarchy; }

		/// <summary>
		/// A tool counts as ticked as soon as a FinishTick child exists; that child's active state
		/// is not checked.
		/// </summary>
		static bool Ticked(string tool) { return Play.Find(Bar + tool).transform.Find("FinishTick") != null; }

		/// <summary>
		/// Sidebar tools carry either a UGUIDrag (dragged) or a UITouchScale (tapped), and the ??
		/// picks whichever is present. The tool counts as usable only when that behaviour is
		/// enabled and its Target image is pure white.
		/// </summary>
		static bool Usable(string tool)
		{
			GameObject t = Play.Find(Bar + tool);
			Behaviour b = (Behaviour)t.GetComponent<UGUIDrag>() ?? t.GetComponent<UITouchScale>();
			return b.enabled && t.transform.Find("Target").GetComponent<Image>().color == Color.white;
		}

		// the level's steps, up to and with the given one
		static void PlayTo(int step)
		{
			// The early returns leave the scene where a test begins: 1 after foam and rinse, 2
			// after the towel, 3 after the wax popup closes, 4 after the strips. Any higher step
			// also runs the ointment.
			Play.Start("Lv4");
			Host.Run(3);
			Host.DragOver(Play.Find(Bar + "Tool_foam"), Play.Find("View/model"));
			Host.Run(1);
			Host.DragOver(Play.Find(Bar + "Tool_foamClean"), Play.Find("View/model"));
			Host.Run(1);
			if (step == 1) return;
			Host.DragOver(Play.Find(Bar + "Tool_towel"), Play.Find("View/model"));
			Host.Run(1);
			if (step == 2) return;
			Play.Tap(Bar + "Tool_tuomao");
			Host.Run(2);
			// Honey goes in before lemon; the popup test shows that lemon dropped first is
			// refused.
			foreach (string tool in new[] { "Tool_honey", "Tool_lemon", "Tool_sugar", "Tool_stir" })
			{
				Drag(Pop + tool, Pop + "bowl");
				Host.Run(5);
			}
			Drag(Pop + "bowl", Pop + "box");
			Host.Run(2);
			Play.Tap(Pop + "btnOn");
			Host.Run(18);
			// After 18 s the heat bar is already full, so one btnOff closes the popup. The popup
			// test needs two taps because its first tap comes mid-heat.
			Play.Tap(Pop + "btnOff");
			Host.Run(8);
			if (step == 3) return;
			Play.Tap(Bar + "Tool_lazhi");
			Host.Run(1);
			// Strip style 2, then all eight strips onto the plate; the eighth ticks the tool.
			Play.Tap("Canvas/SideBar2nd/Lv4LazhiIcons/2");
			Play.Tap("Canvas/SideBar2nd/Close");
			Host.Run(2);
			for (int i = 1; i <= 8; i++) Drag("View/lazhis/" + i, "Canvas/plate");
			Host.Run(2);
			if (step == 4) return;
			Host.DragOver(Play.Find(Bar + "Tool_yaogao"), Play.Find("View/model"));
			Host.Run(1);
		}

		[Fact]
		public void FoamThenRinseTakesTheDirtAndTicks()
		{
			Play.Start("Lv4");
			Host.Run(3);
			Host.DragOver(Play.Find(Bar + "Tool_foam"), Play.Find("View/model"));
			Host.Run(1);
			Assert.True(Play.Heard("VO/31-"));
			// Foam leaves 35 foam sprites; the rinse must clear every one of them and destroy
			// View/dirty.
			Assert.Equal(35, Play.Find("View/foam").transform.childCount);
			Assert.Equal("Lv4/foam", Play.Find("View/foam").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
			Assert.False(Active(Bar + "Tool_foam"));
			Assert.False(Usable("Tool_towel"));

			Host.DragOver(Play.Find(Bar + "Tool_foamClean"), Play.Find("View/model"));
			Host.Run(1);
			Assert.Equal(0, Play.Find("View/foam").transform.childCount);
			Assert.Null(Host.Find("View/dirty"));
			Assert.True(Ticked("Tool_foamClean"));
			// The rinse is the first tick, and the towel becomes usable only now.
			Assert.Equal(1, TickController.Instance.count);
			Assert.True(Usable("Tool_towel"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TowelDriesTheLegsThenTicks()
		{
			PlayTo(1);
			Assert.True(Play.Find("View/water").transform.childCount > 0);
			Assert.False(Usable("Tool_tuomao"));

			Host.DragOver(Play.Find(Bar + "Tool_towel"), Play.Find("View/model"));
			// The voice line and the full particle start during the drag itself, before any time
			// is run; the tick waits for Host.Run.
			Assert.True(Play.Heard("VO/28-"));
			Assert.True(BaseSalonManager.Instance.m_fullParticle.isPlaying);
			Host.Run(1);
			Assert.Equal(0, Play.Find("View/water").transform.childCount);
			Assert.True(Ticked("Tool_towel"));
			Assert.True(Usable("Tool_tuomao"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WaxPopupMixesStirsHeatsAndTicks()
		{
			PlayTo(2);
			Play.Tap(Bar + "Tool_tuomao");
			Host.Run(2);
			Assert.True(Play.Heard("VO/33-"));
			Drag(Pop + "Tool_lemon", Pop + "bowl");
			Host.Run(5);
			// Lemon dropped first is refused, so its drop image stays hidden.
			Assert.False(Active(Pop + "bowl/Image/1"));

			string[] tools = { "Tool_honey", "Tool_lemon", "Tool_sugar" };
			// Each ingredient shows its own drop under bowl/Image: honey 2, lemon 1, sugar 3.
			string[] drops = { "2", "1", "3" };
			for (int i = 0; i < 3; i++)
			{
				Drag(Pop + tools[i], Pop + "bowl");
				Host.Run(5);
				Assert.True(Active(Pop + "bowl/Image/" + drops[i]));
			}
			// Stir appears only after the three ingredients. Stirring shows box frame 4 and makes
			// the bowl draggable.
			Assert.True(Active(Pop + "Tool_stir"));
			Drag(Pop + "Tool_stir", Pop + "bowl");
			Host.Run(5);
			Assert.True(Active(Pop + "box/boxAnim/4"));
			Assert.True(Play.Find(Pop + "bowl").GetComponent<UGUIDrag>().enabled);

			Drag(Pop + "bowl", Pop + "box");
			Host.Run(2);
			Assert.True(Active(Pop + "box/boxBowl"));
			Play.Tap(Pop + "btnOn");
			Assert.True(Play.Heard("Project/microwave"));
			Host.Run(10);
			ProgressBar heat = Play.Find(Pop + "progress").GetComponent<ProgressBar>();
			// After 10 s the bar sits between 0.5 and 0.7. This btnOff neither stops the heat nor
			// rings the ding, which comes only once progress reaches 1.
			Assert.InRange(heat.progress, 0.5f, 0.7f);
			Play.Tap(Pop + "btnOff");
			Assert.False(Play.Heard("Project/ding"));
			Host.Run(8);
			Assert.Equal(1, heat.progress);
			Assert.True(Play.Heard("Project/ding"));
			Assert.False(Ticked("Tool_tuomao"));

			// A second btnOff after the ding destroys the popup and ticks tuomao. The count is 3
			// here: rinse, towel and tuomao.
			Play.Tap(Pop + "btnOff");
			Host.Run(8);
			Assert.Null(Host.Find("Lv4PopupGame"));
			Assert.True(Ticked("Tool_tuomao"));
			Assert.False(Play.Find(Bar + "Tool_tuomao").GetComponent<UITouchScale>().enabled);
			Assert.True(Usable("Tool_lazhi"));
			Assert.Equal(3, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StripsTakeTheStyleTakeTheHairAndGoToThePlate()
		{
			PlayTo(3);
			Play.Tap(Bar + "Tool_lazhi");
			Host.Run(1);
			Assert.True(Play.Heard("VO/34-"));
			// Icon 3 gives strip 5 the sprite Lv4/lazhi/3 and turns Close into the ok sprite.
			Play.Tap("Canvas/SideBar2nd/Lv4LazhiIcons/3");
			Assert.Equal("UI/ok", Play.Find("Canvas/SideBar2nd/Close").GetComponent<Image>().sprite.name);
			Assert.Equal("Lv4/lazhi/3", Play.Find("View/lazhis/5").GetComponent<SpriteRenderer>().sprite.name);
			Play.Tap("Canvas/SideBar2nd/Close");
			Host.Run(2);
			RectTransform plate = (RectTransform)Play.Find("Canvas/plate").transform;
			// Closing the icon bar slides the plate to x 250; the eighth strip moves it on to 710.
			Assert.Equal(250, plate.anchoredPosition.x, 1);

			// A strip dropped on the plate hides its matching hair at once, plays the paper sound
			// and is reparented under the plate under its own name.
			Drag("View/lazhis/1", "Canvas/plate");
			Assert.False(Active("View/mao/1"));
			Assert.True(Play.Heard("Project/cutting_papers1"));
			Assert.Equal(plate, Play.Find("Canvas/plate/1").transform.parent);

			// Seven strips do not tick; the eighth hides every hair and ticks lazhi.
			for (int i = 2; i <= 7; i++) Drag("View/lazhis/" + i, "Canvas/plate");
			Host.Run(2);
			Assert.False(Ticked("Tool_lazhi"));
			Drag("View/lazhis/8", "Canvas/plate");
			Host.Run(2);
			foreach (Transform hair in Play.Find("View/mao").transform) Assert.False(hair.gameObject.activeSelf);
			Assert.Equal(710, plate.anchoredPosition.x, 1);
			Assert.True(Ticked("Tool_lazhi"));
			Assert.True(Usable("Tool_yaogao"));
			Assert.Empty(Host.Errors);
		}

		// no code or event of the level calls the strips' Lv4LazhiController: started as placed, it hides its strip
		// after 5 s, unless Reset first
		[Fact]
		public void LazhiControllerOnAStripHidesItFiveSecondsAfterStartWork()
		{
			PlayTo(4);
			Lv4LazhiController one = Play.Find("Canvas/plate/1").GetComponent<Lv4LazhiController>();
			Lv4LazhiController two = Play.Find("Canvas/plate/2").GetComponent<Lv4LazhiController>();
			one.StartWork();
			two.StartWork();
			Host.Run(4.9f);
			two.Reset();
			Assert.True(one.gameObject.activeSelf);
			Host.Run(0.2f);
			Assert.False(one.gameObject.activeSelf);
			Assert.True(two.gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OintmentDabsTheRedSpotsAndTicks()
		{
			PlayTo(4);
			// The red spots stay shown until the ointment. Every dab renderer is on during the
			// drag, and the spots are hidden 1 s later.
			Assert.True(Active("View/hongzhong"));
			Host.DragOver(Play.Find(Bar + "Tool_yaogao"), Play.Find("View/model"));
			foreach (Transform dab in Play.Find("View/yaogao").transform)
			{
				Assert.True(dab.GetComponent<SpriteRenderer>().enabled);
			}
			Host.Run(1);
			Assert.False(Active("View/hongzhong"));
			Assert.True(Play.Heard("VO/35-"));
			Assert.True(Ticked("Tool_yaogao"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FifthTickUnlocksTheNextLevelAndGoesToTheMap()
		{
			PlayTo(5);
			// The ointment is the fifth tick: it stores 4 under UnlockMapLevel, shows the finish
			// button and plays the small star, and the scene is Map 3 s later.
			Assert.Equal(4, PlayerPrefs.GetInt("UnlockMapLevel"));
			Assert.True(Active("Canvas/MenuList/Btn_finish"));
			Assert.True(Play.Find("Lv4Manager/starBlinkSmall").GetComponent<ParticleSystem>().isPlaying);
			Assert.Equal("Lv4", Host.ActiveScene);
			Assert.Empty(Host.Errors);
			Host.Run(3);
			Assert.Equal("Map", Host.ActiveScene);
			// the view's rinse and towel ends, run as the level's scene goes, start coroutines on inactive objects (as in Unity)
			Assert.All(Host.Errors, e => Assert.Contains("Coroutine couldn't be started", e));
		}
	}
}
