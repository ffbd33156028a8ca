/*
 * Plays level 6 from its scene: a foundation drag, six pickers that each open an icon bar and put
 * the chosen image on the face, and a necklace popup that is wiped, mended and decorated before it
 * is worn. The sidebar has two pages; finishing eyeshadow turns it to page two, where the later
 * pickers and the necklace sit. Pick derives each icon bar's name from the picker's name, and
 * Repaired walks the popup up to its unlocked bench. Ticks are read from a FinishTick child and
 * counted: one for the foundation, six for the pickers and one for the necklace, the eighth
 * unlocking the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 6, London makeup, played from its scene step by step as the player plays it.
	public class Lv6Tests
	{
		const string Bar = "Canvas/ToolSideBar/";
		const string Icons = "Canvas/SideBar2nd/";
		const string Pop = "Lv6PopupGame/container/";

		/// <summary>
		/// Parallel arrays: the picker at index i names its tool and view object, and the folder at
		/// the same index holds its images (eyeline loads from eyeliner, blush from blusher). Index
		/// i's voice line is VO/(42 + i)-.
		/// </summary>
		static readonly string[] s_pickers = { "eye", "eyebrow", "eyeshadow", "eyeline", "lip", "blush" };
		static readonly string[] s_folders = { "eye", "eyebrow", "eyeshadow", "eyeliner", "lip", "blusher" };

		/// <summary>
		/// Uses Host.Find, so a missing object counts as inactive.
		/// </summary>
		static bool Active(string path) { GameObject go = Host.Find(path); return go != null && go.activeInHierarchy; }

		static bool Ticked(string tool) { return Play.Find(Bar + tool).transform.Find("FinishTick") != null; }

		static SpriteRenderer Renderer(string path) { return Play.Find(path).GetComponent<SpriteRenderer>(); }

		static string Sprite(string path) { return Renderer(path).sprite.name; }

		static void Start()
		{
			Play.Start("Lv6");
			Host.Run(3);
		}

		// taps a picker's tool, then its icon; closing its bar after
		static void Pick(string picker, int icon, bool close = true)
		{
			Play.Tap(Bar + "Tool_" + picker);
			Host.Run(1);
			// The bar's name capitalises the picker's first letter: eye gives Lv6EyeIcons,
			// eyeshadow gives Lv6EyeshadowIcons.
			Play.Tap(Icons + "Lv6" + char.ToUpper(picker[0]) + picker.Substring(1) + "Icons/" + icon);
			Host.Run(1);
			if (!close) return;
			Play.Tap(Icons + "Close");
			Host.Run(1);
		}

		static void Foundation()
		{
			Host.DragOver(Play.Find(Bar + "Tool_fendi"), Play.Find("View/face"));
			Host.Run(1);
		}

		// the popup open, type `type` picked, wiped and mended
		static void Repaired(int type)
		{
			// The necklace tool is on page two, so callers first tap PageDown or finish eyeshadow.
			Play.Tap(Bar + "Tool_necklace");
			Host.Run(2);
			Play.Tap(Pop + "select/" + type);
			Host.Run(1);
			Host.DragOver(Play.Find(Pop + "sideBar/mabu"), Play.Find(Pop + "necklace/" + type + "/dirty"));
			Host.Run(1);
			Host.DragOver(Play.Find(Pop + "sideBar/jiguangqiang"), Play.Find(Pop + "necklace/" + type + "/fracture"));
			Host.Run(1);
		}

		/// <summary>
		/// Opens a bench item, waits 1.5 s for its icon bar under sideBar2nd/content, then taps one
		/// icon.
		/// </summary>
		static void Bench(string item, string icons, int icon)
		{
			Play.Tap(Pop + "sideBar/" + item);
			Host.Run(1.5f);
			Play.Tap(Pop + "sideBar2nd/content/" + icons + "/" + icon);
			Host.Run(1);
		}

		[Fact]
		public void StartWearsTheHairHeadwearAndBraidSavedInLevelTwo()
		{
			// The sprite names checked below carry 7, 3 and 2.
			Play.StartAfterLevelTwo("Lv6", 7, 3, 2);
			Host.Run(0.5f);
			// At 0.5 s the foundation tool is not shown yet; by 3 s page one is up.
			Assert.False(Active(Bar + "Tool_fendi"));
			Host.Run(2.5f);
			Assert.Equal("Lv2/hair/faxing_7_1.png", Sprite("View/hair_front"));
			Assert.Equal("Lv2/headwear/tool_headdress_3.png", Sprite("View/headwear"));
			Assert.Equal("Lv2/braid_popup/slide/2/state3_2.png", Sprite("View/braid"));
			foreach (string part in new[] { "hair_front", "headwear", "braid" }) Assert.True(Renderer("View/" + part).enabled);
			Assert.Equal("Lv6/model.png", Sprite("View/model"));
			foreach (string tool in new[] { "Tool_fendi", "Tool_eye", "Tool_eyebrow", "Tool_eyeshadow" }) Assert.True(Active(Bar + tool));
			Assert.False(Active(Bar + "Tool_necklace"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FoundationFadesTheOverlayWithProgressThenTicksWhenHome()
		{
			Start();
			BaseSalonUI ui = BaseSalonManager.Instance.uiController;
			List<float> seen = new List<float>();
			// Records the bar's progress on each drag event while the bar is shown, so the test
			// can see it pass mid-range and end at 1.
			Play.Find(Bar + "Tool_fendi").GetComponent<UGUIDrag>().OnDragAction += (d, e) => { if (ui.m_progressBar.gameObject.activeSelf) seen.Add(ui.m_progressBar.progress); };
			Host.DragOver(Play.Find(Bar + "Tool_fendi"), Play.Find("View/face"));
			Assert.True(Play.Heard("VO/41-"));
			Assert.True(seen.Exists(p => p > 0.3f && p < 0.7f));
			Assert.Equal(1, seen[seen.Count - 1]);
			Assert.True(Renderer("View/face").color.a < 0.1f);
			Assert.True(BaseSalonManager.Instance.m_fullParticle.isPlaying);
			Assert.False(Ticked("Tool_fendi"));

			// The tick waits 1 s after the drag; the drag is then off and the bar hidden.
			Host.Run(1);
			Assert.True(Ticked("Tool_fendi"));
			Assert.False(Play.Find(Bar + "Tool_fendi").GetComponent<UGUIDrag>().enabled);
			Assert.False(ui.m_progressBar.gameObject.activeSelf);
			Assert.Equal(1, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PickerShowsItsIconsAndPutsThePickOnTheFaceTickingWhenClosed()
		{
			Start();
			Pick("eye", 2, false);
			Assert.True(Play.Heard("VO/42-"));
			Assert.True(Active(Icons + "Lv6EyeIcons"));
			// For the eye, icon n loads image n + 1: icon 2 gives 3.png, and icon 1 below gives
			// 2.png.
			Assert.Equal("Lv6/eye/3.png", Sprite("View/eye"));
			Assert.True(Renderer("View/eye").enabled);
			Assert.Equal("UI/ok", Play.Find(Icons + "Close").GetComponent<Image>().sprite.name);
			// Of two quick taps, the last one stays on the face.
			Play.Tap(Icons + "Lv6EyeIcons/4");
			Play.Tap(Icons + "Lv6EyeIcons/1");
			Host.Run(1);
			Assert.Equal("Lv6/eye/2.png", Sprite("View/eye"));
			Assert.True(Play.Heard("VO/random/"));
			// Picking doesn't tick; closing does.
			Assert.False(Ticked("Tool_eye"));

			Play.Tap(Icons + "Close");
			Host.Run(1);
			Assert.True(Ticked("Tool_eye"));
			Assert.Empty(Host.Errors);
		}

		// each picker's first icon loads image 1 (the blush icons are named after their image, counted from 1)
		[Fact]
		public void EachPickerLoadsTheImageAfterItsIconAndTicks()
		{
			Start();
			for (int i = 0; i < 6; i++)
			{
				Pick(s_pickers[i], s_pickers[i] == "blush" ? 1 : 0);
				Assert.True(Play.Heard("VO/" + (42 + i) + "-"));
				Assert.Equal("Lv6/" + s_folders[i] + "/1.png", Sprite("View/" + s_pickers[i]));
				Assert.True(Ticked("Tool_" + s_pickers[i]));
				// After eyeshadow, index 2, the sidebar turns to page two, and 2 s lets that
				// finish before eyeline.
				if (i == 2) Host.Run(2);
			}
			Assert.Equal(6, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AfterEyeshadowTheSideBarTurnsToPageTwoAndTheButtonsTurnIt()
		{
			Start();
			Pick("eyeshadow", 1, false);
			Play.Tap(Icons + "Close");
			// 0.3 s after closing, page one is still shown. By 2.3 s page two's four tools sit at
			// local x -100 and eyeshadow is hidden.
			Host.Run(0.3f);
			Assert.True(Active(Bar + "Tool_eyeshadow"));
			Host.Run(2);
			foreach (string tool in new[] { "Tool_eyeline", "Tool_lip", "Tool_blush", "Tool_necklace" })
			{
				Assert.True(Active(Bar + tool));
				Assert.Equal(-100, Play.Find(Bar + tool).transform.localPosition.x, 1);
			}
			Assert.False(Active(Bar + "Tool_eyeshadow"));

			// PageUp brings back page one with eyeshadow ticked; PageDown returns to the necklace.
			Play.Tap(Bar + "PageUp");
			Host.Run(2);
			Assert.True(Active(Bar + "Tool_fendi"));
			Assert.True(Ticked("Tool_eyeshadow"));
			Assert.False(Active(Bar + "Tool_necklace"));
			Play.Tap(Bar + "PageDown");
			Host.Run(2);
			Assert.True(Active(Bar + "Tool_necklace"));
			Assert.False(Active(Bar + "Tool_fendi"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NecklacePopupPicksATypeThenClothAndLaserUnlockTheBench()
		{
			Start();
			Play.Tap(Bar + "PageDown");
			Host.Run(2);
			Play.Tap(Bar + "Tool_necklace");
			Host.Run(2);
			Assert.True(Play.Heard("VO/48-"));
			Assert.True(Active(Pop + "select"));
			Play.Tap(Pop + "select/3");
			Host.Run(1);
			Assert.True(Active(Pop + "necklace/3"));
			Assert.False(Active(Pop + "necklace/1"));
			// The bench items stay disabled until both repairs are done.
			Assert.False(Play.Find(Pop + "sideBar/zhubaoshi").GetComponent<UITouchScale>().enabled);

			// The cloth fades the dirt and fills the popup's bar to 1 during the drag; Close stays
			// hidden until the laser has run too.
			Host.DragOver(Play.Find(Pop + "sideBar/mabu"), Play.Find(Pop + "necklace/3/dirty"));
			Assert.True(Play.Heard("VO/49-"));
			Assert.True(Renderer(Pop + "necklace/3/dirty").color.a < 0.1f);
			Assert.Equal(1, Play.Find(Pop + "progressBar").GetComponent<ProgressBar>().progress);
			Host.Run(1);
			Assert.False(Play.Find(Pop + "sideBar/mabu").GetComponent<UGUIDrag>().enabled);
			Assert.False(Active(Pop + "btnClose"));

			Host.DragOver(Play.Find(Pop + "sideBar/jiguangqiang"), Play.Find(Pop + "necklace/3/fracture"));
			Assert.True(Play.Heard("VO/50-"));
			Assert.True(Renderer(Pop + "necklace/3/fracture").color.a < 0.1f);
			Host.Run(1);
			// After the laser, Close shows and all three bench items are enabled with white
			// targets; the tick still waits for Close.
			Assert.True(Active(Pop + "btnClose"));
			foreach (string item in new[] { "zhubaoshi", "fubaoshi", "shengzi" })
			{
				Assert.True(Play.Find(Pop + "sideBar/" + item).GetComponent<UITouchScale>().enabled);
				Assert.Equal(Color.white, Play.Find(Pop + "sideBar/" + item + "/Target").GetComponent<Image>().color);
			}
			Assert.False(Ticked("Tool_necklace"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NecklaceBenchSetsTheGemsAndRopeAndCloseWearsItAndTicks()
		{
			Start();
			Play.Tap(Bar + "PageDown");
			Host.Run(2);
			Repaired(2);
			Bench("zhubaoshi", "zhubaoshiIcons", 4);
			Assert.True(Play.Heard("VO/51-"));
			Assert.Equal("Lv6/popup/zhubaoshi/4.png", Sprite(Pop + "necklace/2/zhubaoshi"));
			Bench("fubaoshi", "fubaoshiIcons", 2);
			Assert.True(Play.Heard("VO/52-"));
			foreach (Transform gem in Play.Find(Pop + "necklace/2/fubaoshi").transform)
			{
				Assert.True(gem.GetComponent<SpriteRenderer>().enabled);
				Assert.Equal("Lv6/popup/fubaoshi/2.png", gem.GetComponent<SpriteRenderer>().sprite.name);
			}
			// The rope uses the icon set shengziIcons2 and images from shengzi2.
			Bench("shengzi", "shengziIcons2", 5);
			Assert.True(Play.Heard("VO/53-"));
			Assert.Equal("Lv6/popup/shengzi2/5.png", Sprite(Pop + "necklace/2/rope"));

			// Close destroys the popup and wears necklace 2 at about 0.6396 scale at (-0.15,
			// -4.14), without its dirt or fracture.
			Play.Tap(Pop + "btnClose");
			Host.Run(2.5f);
			Assert.Null(Host.Find("Lv6PopupGame"));
			Transform necklace = Play.Find("View/necklace/2").transform;
			Assert.Equal(0.6395948f, necklace.localScale.x, 4);
			Assert.Equal(new Vector3(-0.15f, -4.14f, 0), necklace.localPosition);
			Assert.Null(necklace.Find("dirty"));
			Assert.Null(necklace.Find("fracture"));
			// The rope sorts at 26, under the gems at 27, and the chosen main gem carries over.
			Assert.Equal(26, necklace.Find("rope").GetComponent<SpriteRenderer>().sortingOrder);
			Assert.Equal(27, necklace.Find("zhubaoshi").GetComponent<SpriteRenderer>().sortingOrder);
			Assert.Equal(27, necklace.Find("fubaoshi/gem1").GetComponent<SpriteRenderer>().sortingOrder);
			Assert.Equal("Lv6/popup/zhubaoshi/4.png", necklace.Find("zhubaoshi").GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(Ticked("Tool_necklace"));
			Assert.Equal(1, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EighthTickUnlocksLevelSixShowsTheStarAndOpensTheMap()
		{
			Start();
			Foundation();
			for (int i = 0; i < 6; i++)
			{
				// Icon 1 for every picker, blush included, plus the foundation: seven ticks, with
				// nothing unlocked yet.
				Pick(s_pickers[i], 1);
				if (i == 2) Host.Run(2);
			}
			Assert.Equal(7, TickController.Instance.count);
			Assert.False(PlayerPrefs.HasKey("UnlockMapLevel"));
			Repaired(1);
			Play.Tap(Pop + "btnClose");
			Host.Run(2.5f);
			// The eighth tick, the necklace, stores 6, shows the finish button and puts the star
			// on it; the scene is Map 2 s later.
			Assert.Equal(6, PlayerPrefs.GetInt("UnlockMapLevel"));
			Transform finish = Play.Find("MenuList/Btn_finish").transform;
			Assert.True(finish.gameObject.activeInHierarchy);
			ParticleSystem star = Play.Find("Lv6Manager/starBlinkSmall").GetComponent<ParticleSystem>();
			Assert.True(star.isPlaying);
			Assert.Equal(finish.position, star.transform.position);
			Assert.Equal("Lv6", Host.ActiveScene);
			Assert.Empty(Host.Errors);

			Host.Run(2);
			Assert.Equal("Map", Host.ActiveScene);
		}
	}
}
