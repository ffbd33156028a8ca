/*
 * Drives level Lv7 through the test host as a player would: Play starts a run with cleared prefs,
 * Play.Tap and Host.Drag feed input to objects found by path, and Host.Run advances simulated
 * seconds so tweens and popups settle before each assertion. Worn, Shown and Ticked read the
 * model's pieces under View/design and the side bar's FinishTick children. PlayTo replays the
 * level's steps in order and stops after the clothes, after the bottle popup or after the capture,
 * so each later test starts where an earlier one finished checking. Each test ends by asserting
 * that the host logged no errors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 7, LA dress-up and photo, played from its scene step by step as the player plays it.
	public class Lv7Tests
	{
		/// <summary>
		/// Prefixes joined to child names to build Host.Find paths; Pop has no Canvas in front, so
		/// the popup is looked up as a root object, which the bottle test relies on when it checks
		/// that Lv7PopupGame is gone.
		/// </summary>
		const string Bar = "Canvas/ToolSideBar/";
		const string Pop = "Lv7PopupGame/container/";
		const string Photo = "Canvas/Lv7PhotoPopUp/container/";

		/// <summary>
		/// Looks the renderer up by path on every call instead of caching it; Play.Find fails the
		/// test and names the path when nothing is there.
		/// </summary>
		static SpriteRenderer Worn(string piece) { return Play.Find("View/design/" + piece).GetComponent<SpriteRenderer>(); }

		/// <summary>
		/// A piece counts as shown only when its object is active in the hierarchy and its renderer
		/// is enabled, so either one alone hides it; the dress and top swap checks rely on this.
		/// </summary>
		static bool Shown(string piece) { return Worn(piece).gameObject.activeInHierarchy && Worn(piece).enabled; }

		/// <summary>
		/// A tool counts as finished once its side bar button has a FinishTick child; the clothes
		/// test shows that the tick appears only after another tool is opened or the bar is closed.
		/// </summary>
		static bool Ticked(string tool) { return Play.Find(Bar + tool).transform.Find("FinishTick") != null; }

		// taps a side bar tool, then an icon of its bar
		static void Pick(string tool, string icons, int icon)
		{
			Play.Tap(Bar + tool);
			// Each tap is followed by one simulated second, so the second bar is open before the
			// icon tap and the piece is applied before the next step or assertion.
			Host.Run(1);
			Play.Tap("Canvas/SideBar2nd/" + icons + "/" + icon);
			Host.Run(1);
		}

		// the level's steps, up to and with the given one
		static void PlayTo(int step)
		{
			// With step 2 this stops after the four clothes and the closed bar, and with 3 after
			// the bottle popup; any other value, as 4, also captures the photo and runs its 10
			// seconds.
			Play.Start("Lv7");
			Host.Run(3);
			Pick("Tool_top", "Lv7TopIcons", 2);
			Pick("Tool_bottom", "Lv7BottomIcons", 3);
			Pick("Tool_dress", "Lv7DressIcons", 4);
			Pick("Tool_shoes", "Lv7ShoeIcons", 5);
			// Closing the second bar is what ticks the last tool picked, here the shoes.
			Play.Tap("Canvas/SideBar2nd/Close");
			Host.Run(1);
			if (step == 2) return;
			Play.Tap(Bar + "Tool_naixi");
			Host.Run(3);
			Play.Tap(Pop + "SideBar2nd/content/BottleFrontIcons/1");
			Play.Tap(Pop + "SideBar/Bench2");
			Host.Run(2);
			// The drag ends on the bottle's centre; the three seconds after it let the fill
			// finish, which makes Bench3 touchable for the next tap.
			Host.Drag(Play.Find(Pop + "SideBar2nd/content/BottleToolsIcons/2"), new[] { Host.Centre(Play.Find(Pop + "bottle")) });
			Host.Run(3);
			Play.Tap(Pop + "SideBar/Bench3");
			Host.Run(2);
			Play.Tap(Pop + "SideBar2nd/content/NaixiTopIcons/2");
			Play.Tap(Pop + "SideBar/Bench4");
			Host.Run(2);
			Play.Tap(Pop + "SideBar2nd/content/XiguangIcons/3");
			// Closing after the Bench4 choice ends the popup and applies the bottle to the model,
			// which ticks Tool_naixi and opens the photo popup.
			Play.Tap(Pop + "btnClose");
			Host.Run(3);
			if (step == 3) return;
			// The 10 seconds cover the photo sequence timed in the photo test: 1.5 + 2 + 6.5 = 10.
			Play.Tap(Photo + "btnCapture");
			Host.Run(10);
		}

		[Fact]
		public void StartWearsTheHairHeadwearAndBraidFromLevelTwo()
		{
			// Level two's saved choices (hair 2, headwear 3, braid 4) decide which sprites the
			// model wears at start, as the names below show, for example hair 2 giving faxing_2_m
			// in front and faxing_2_h behind.
			Play.StartAfterLevelTwo("Lv7", 2, 3, 4);
			Host.Run(3);
			Assert.Equal("Lv7/model.png", Worn("model").sprite.name);
			Assert.Equal("Lv7/hair/front/faxing_2_m.png", Worn("hair_front").sprite.name);
			Assert.Equal("Lv7/hair/back/faxing_2_h.png", Worn("hair_back").sprite.name);
			Assert.Equal("Lv7/headwear/3.png", Worn("headwear").sprite.name);
			Assert.Equal("Lv2/braid_popup/slide/4/state3_4.png", Worn("braid").sprite.name);
			Assert.True(Shown("hair_front") && Shown("hair_back") && Shown("headwear") && Shown("braid"));
			// After the three-second start no input blocker is left in the scene.
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ClothesShowWithAParticleADressAndATopSwapAndEachClosedBarTicks()
		{
			Play.Start("Lv7");
			Host.Run(3);
			Pick("Tool_top", "Lv7TopIcons", 2);
			// The first pick plays the VO clip and puts the chosen top on, and the part particle
			// plays at the top's own position.
			Assert.True(Play.Heard("VO/54-"));
			Assert.Equal("Lv7/top/2.png", Worn("top").sprite.name);
			ParticleSystem part = Play.Find("Lv7Manager/partParticle").GetComponent<ParticleSystem>();
			Assert.True(part.isPlaying);
			Assert.Equal(Worn("top").transform.position, part.transform.position);
			// Top isn't ticked yet: its tick appears only once another tool is picked.
			Assert.False(Ticked("Tool_top"));

			Pick("Tool_dress", "Lv7DressIcons", 4);
			Assert.True(Ticked("Tool_top"));
			Assert.Equal("Lv7/dress/4.png", Worn("dress").sprite.name);
			Assert.True(Shown("dress"));
			// A dress hides both the top and the bottom, and picking a bottom afterwards brings
			// them back and hides the dress.
			Assert.False(Shown("top") || Shown("bottom"));
			Pick("Tool_bottom", "Lv7BottomIcons", 0);
			Assert.True(Ticked("Tool_dress"));
			Assert.Equal("Lv7/bottom/1.png", Worn("bottom").sprite.name);
			Assert.True(Shown("top") && Shown("bottom"));
			Assert.False(Shown("dress"));

			Pick("Tool_shoes", "Lv7ShoeIcons", 5);
			Assert.Equal("Lv7/shoe/5.png", Worn("shoe").sprite.name);
			Play.Tap("Canvas/SideBar2nd/Close");
			Host.Run(1);
			Assert.True(Ticked("Tool_bottom") && Ticked("Tool_shoes"));
			// Only four tools are ticked here, so the photo popup must not exist yet.
			Assert.Null(Host.Find("Canvas/Lv7PhotoPopUp"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BottleIsFilledInThePopupThenHeldByTheModelAndTicks()
		{
			PlayTo(2);
			Play.Tap(Bar + "Tool_naixi");
			Host.Run(3);
			// Opening Tool_naixi plays its VO clip and shows the bottle fronts, while Bench3 stays
			// untouchable until the bottle is filled.
			Assert.True(Play.Heard("VO/58-"));
			Assert.True(Play.Find(Pop + "SideBar2nd/content/BottleFrontIcons").activeInHierarchy);
			Assert.False(Play.Find(Pop + "SideBar/Bench3").GetComponent<UITouchScale>().enabled);
			Play.Tap(Pop + "SideBar2nd/content/BottleFrontIcons/1");
			Play.Tap(Pop + "SideBar/Bench2");
			Host.Run(2);
			Host.Drag(Play.Find(Pop + "SideBar2nd/content/BottleToolsIcons/2"), new[] { Host.Centre(Play.Find(Pop + "bottle")) });
			// 0.3 seconds into the fill, milk 2 is showing in the bowl and its particle is
			// playing; three seconds later the bowl is hidden, the appear particle plays and
			// Bench3 becomes touchable.
			Host.Run(0.3f);
			Assert.True(Play.Find(Pop + "bowl/Milk/2").activeInHierarchy);
			Assert.True(Play.Find(Pop + "bowl/particle").GetComponent<ParticleSystem>().isPlaying);
			Host.Run(3);
			Assert.False(Play.Find(Pop + "bowl").activeSelf);
			Assert.True(Play.Find(Pop + "apperParticle").GetComponent<Particle2DSystem>().isPlaying);
			Assert.True(Play.Find(Pop + "SideBar/Bench3").GetComponent<UITouchScale>().enabled);
			// The close button stays hidden at this point; it is tapped only after the Bench4
			// choice.
			Assert.False(Play.Find(Pop + "btnClose").activeSelf);
			Play.Tap(Pop + "SideBar/Bench3");
			Host.Run(2);
			Play.Tap(Pop + "SideBar2nd/content/NaixiTopIcons/2");
			Play.Tap(Pop + "SideBar/Bench4");
			Host.Run(2);
			Play.Tap(Pop + "SideBar2nd/content/XiguangIcons/3");
			Play.Tap(Pop + "btnClose");
			Host.Run(3);

			Assert.Null(Host.Find("Lv7PopupGame"));
			Transform bottle = Play.Find("View/design/naixi/bottle").transform;
			// On the model the bottle is scaled to 0.2153, compared to four decimals, and carries
			// the front, top and XiGuang sprites chosen in the popup.
			Assert.Equal(0.2153f, bottle.localScale.x, 4);
			Assert.Equal("Lv7/popup/bottle/2.png", bottle.Find("Front").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("Lv7/popup/naixi_top/2.png", bottle.Find("Top").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("Lv7/popup/xi_guang/3.png", bottle.Find("XiGuang").GetComponent<SpriteRenderer>().sprite.name);
			SpriteRenderer milk = bottle.Find("Milk/2").GetComponent<SpriteRenderer>();
			Assert.True(milk.enabled && milk.sprite != null && milk.color.a == 1);
			Assert.Equal("Lv7/popup/milk/2.png", milk.sprite.name);
			// The milk sprite must end up enabled, fully opaque and on layer 9.
			Assert.Equal(9, milk.gameObject.layer);
			Assert.True(Ticked("Tool_naixi"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FifthTickOpensThePhotoWhoseCaptureShowsThePictureCountsAndCompletes()
		{
			PlayTo(3);
			Assert.True(Play.Heard("VO/59-"));
			// The picture mask stays hidden until the capture button is tapped.
			Assert.False(Play.Find(Photo + "ImgMask").activeSelf);
			Play.Tap(Photo + "btnCapture");
			Host.Run(1.5f);
			Assert.True(Play.Find(Photo + "ImgMask").activeSelf);
			Sprite picture = Play.Find(Photo + "ImgMask/captureImg").GetComponent<Image>().sprite;
			// the crop p1..p2 (4.5 x 6.75 units) in the 768 x 1024 render, to a pixel (the game truncates)
			Assert.InRange(picture.texture.width, 599, 600);
			Assert.InRange(picture.texture.height, 899, 900);
			// The capture also writes test.png under the persistent data path and puts the design
			// back under View at (1, -0.3, 0); BlockLayer2 blocks input while the sequence runs.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "test.png")));
			Transform design = Play.Find("View/design").transform;
			Assert.Equal(Play.Find("View").transform, design.parent);
			Assert.Equal(new Vector3(1, -0.3f, 0), design.localPosition);
			Assert.NotNull(Host.Find("BlockLayer2"));

			Host.Run(2);
			// Two seconds later the counter shows 100, but the unlock isn't saved yet; it is saved
			// only at the level's end.
			Assert.Equal("100", Play.Find(Photo + "num").GetComponent<Text>().text);
			Assert.False(PlayerPrefs.HasKey("UnlockMapLevel"));
			// At 10 seconds in all (1.5 + 2 + 6.5) the full particle plays, and both the photo
			// popup and the blocker are gone.
			Host.Run(6.5f);
			Assert.True(Play.Find("Lv7Manager/fullParticle").GetComponent<ParticleSystem>().isPlaying);
			Assert.Null(Host.Find("Canvas/Lv7PhotoPopUp"));
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.Empty(Host.Errors);
		}

		// the level's end: unlock and the star (the rate-us popup and the map after it: Lv3Tests)
		[Fact]
		public void LevelEndUnlocksAndShowsTheStar()
		{
			PlayTo(4);
			// Finishing Lv7 saves 7 as UnlockMapLevel, and the small star blinks at the finish
			// button's position.
			Assert.Equal(7, PlayerPrefs.GetInt("UnlockMapLevel"));
			Transform finish = Play.Find("Canvas/MenuList/Btn_finish").transform;
			ParticleSystem star = Play.Find("Lv7Manager/starBlinkSmall").GetComponent<ParticleSystem>();
			Assert.True(star.isPlaying);
			Assert.Equal(finish.position, star.transform.position);
			Assert.Empty(Host.Errors);
		}
	}
}
