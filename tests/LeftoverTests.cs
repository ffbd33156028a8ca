/*
 * Builds game parts that no scene places by hand, set up the way their prefabs hold them, then
 * drives them through the test host and checks their state, sounds, log lines and scene changes.
 * Most tests call Start first. Start resets the host, the prefs file and the random seed, and
 * builds a fresh camera and a tagged canvas into the static canvas field. Place and Popup then
 * build inside Host.Build and step one frame, so every field is set before the component wakes.
 * Tests that need a real scene use Play.Start instead, and the menu test takes its canvas from the
 * opened map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using B = Player.Build;
using P = Player.Prefabs.Popup;

namespace Tests
{
	// The template's parts that no scene of this game places: each placed as a prefab would hold it, under a canvas
	// tagged "Canvas" with a main camera, and driven through its own public handlers.
	public class LeftoverTests
	{
		/// <summary>
		/// Kept per process under the temp folder, so concurrent test processes do not share one
		/// prefs file; Start points PlayerPrefs here and wipes it before each test.
		/// </summary>
		static readonly string s_prefs = Path.Combine(Path.GetTempPath(), "unicorn-leftover-tests-" + Environment.ProcessId, "prefs");
		/// <summary>
		/// Place, Popup and Talk all parent UI under this canvas. Start rebuilds it and the menu
		/// test swaps in the map scene's own canvas, so each test must set it before building.
		/// </summary>
		static Transform canvas;

		/// <summary>
		/// Prefs are redirected and wiped and the random seed is fixed at 1 before the game
		/// registers and the scene is built, so every run starts from the same saved state and the
		/// same random sequence.
		/// </summary>
		static void Start()
		{
			Host.Reset();
			Host.Output = null;
			PlayerPrefs.FilePath = s_prefs;
			PlayerPrefs.DeleteAll();
			UnityEngine.Random.InitState(1);
			Player.Game.Register();
			Host.Build(() =>
			{
				B.Camera();
				canvas = B.Canvas("Canvas").transform;
				canvas.tag = "Canvas";
			});
		}

		// builds as a prefab loads (every field set before Awake), then runs the first frame
		static T Place<T>(Func<T> build)
		{
			// Host.Build takes an action with no result, so the built object is caught in this
			// local.
			T placed = default(T);
			Host.Build(() => placed = build());
			Host.Step();
			return placed;
		}

		// a popup prefab as BasePopUp.Show puts it under the canvas, opened
		static T Popup<T>(Action<T> fill, params string[] preload) where T : BasePopUp
		{
			T popup = Place(() =>
			{
				// Named after its type, so tests reach its buttons by paths such as
				// Canvas/GradePopupController/container/Btns/BtnExit. The grade test expects its
				// bg to show the texture it passes in preload.
				T p = P.Build<T>(typeof(T).Name, preload);
				// Passing false keeps the local layout the builder gave it rather than its world
				// position under the canvas scale.
				p.transform.SetParent(canvas, false);
				fill(p);
				return p;
			});
			// Two seconds let it finish opening before the test taps it.
			Host.Run(2);
			return popup;
		}

		// a level picked as the test entry picks it
		static void Level(GameState.Level level, GameState.Subject subject, GameState.Charater charater)
		{
			GameState g = GameState.Instance;
			g.SetMode(GameState.Mode.Level);
			g.SetSubject(subject);
			g.SetCharater(charater);
			g.SetMatchInitIndexs(charater);
			g.SetMatchCustomIndexsSameToInitIndexs();
			g.SetLevel(level);
			// Targets are read from the level set on the line before, so SetLevel has to come
			// first.
			g.SetTargetIndexs(g.GetLevel());
		}

		/// <summary>
		/// The cast throws InvalidCastException if the component is not on a RectTransform; X and Y
		/// read anchored positions, the values the asserts compare.
		/// </summary>
		static float X(Component c) { return ((RectTransform)c.transform).anchoredPosition.x; }

		static float Y(Component c) { return ((RectTransform)c.transform).anchoredPosition.y; }

		[Fact]
		public void TopRightMenuDropsDownWithItsClickLockSwitchesAudioResetsTheMapAndOpensTheCamera()
		{
			Play.Start("Map");
			PlayerPrefs.SetInt("UnlockMapLevel", 3);
			// The map is opened again after the unlock level is saved and its canvas is taken, so
			// the menu sits over a map with levels open; after the reset, level 2 is expected to
			// turn gray.
			Host.OpenScene("Map");
			Host.Run(2);
			canvas = Play.Find("Canvas").transform;
			TopRightButtonController menu = Place(() =>
			{
				GameObject root = B.Ui("TopRight", canvas, -30, -100); // its taps clear of the map's nodes
				TopRightButtonController c = root.AddComponent<TopRightButtonController>();
				// Each button reports its own name to OnClickButton, the same string the
				// controller is called with directly further down.
				Func<string, Image> btn = name => B.Button(name, root.transform, 0, 0, () => c.OnClickButton(name)).GetComponent<Image>();
				c.btnShop = btn("ButtonIAP");
				c.btnRateus = btn("ButtonRateus");
				c.btnCamera = btn("ButtonCamera");
				c.btnReset = btn("ButtonReset");
				c.btnHome = btn("ButtonHome");
				c.btnMoregame = btn("ButtonMoreGame");
				c.btnList = btn("ButtonList").rectTransform;
				// The list button's sprite switches between these two, and the asserts read its
				// name to tell open from closed.
				c.btnOpenSprite = Resources.Load<Sprite>("UI/TopRight/open");
				c.btnCloseSprite = Resources.Load<Sprite>("UI/TopRight/close");
				c.btnAudio = (RectTransform)B.Image("btnAudio", root.transform, -110, 0).transform;
				c.btnAudio.gameObject.AddComponent<Toggle>();
				return c;
			});
			Image list = menu.btnList.GetComponent<Image>();
			Host.Run(1);

			// The audio toggle mutes at once: the "audio" pref is saved as 0 and the listener
			// volume drops to 0.
			Host.Tap(menu.btnAudio.gameObject);
			Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
			Assert.Equal(0, AudioListener.volume);

			Host.Tap(list.gameObject);
			Assert.True(menu.btnRateus.gameObject.activeSelf && menu.btnHome.gameObject.activeSelf);
			Assert.Equal("UI/TopRight/close", list.sprite.name);
			// A second tap while the list is still dropping leaves it open, so the close sprite
			// stays.
			Host.Tap(list.gameObject);
			Assert.Equal("UI/TopRight/close", list.sprite.name);
			Host.Run(0.4f);
			// After 0.4 seconds the dropped rate button sits at y 343, checked to one decimal
			// place.
			Assert.Equal(343, Y(menu.btnRateus), 1);
			Host.Tap(menu.btnMoregame.gameObject);
			Assert.Contains("[log] more games: no more-games page on this platform", Host.Lines);
			// Confirming the reset popup clears the saved unlock level, grays level 2 on the map
			// and folds the menu back: the open sprite returns and its items are hidden.
			Host.Tap(menu.btnReset.gameObject);
			Host.Run(2);
			Play.Tap("Canvas/ResetPopup/container/Btns/BtnYes");
			Assert.Equal(0, PlayerPrefs.GetInt("UnlockMapLevel"));
			Host.Run(2);
			Assert.True(Play.Find("Map/Lv2/Gray").activeSelf);
			Assert.Equal("UI/TopRight/open", list.sprite.name);
			Assert.False(menu.btnRateus.gameObject.activeSelf || menu.btnCamera.gameObject.activeSelf);

			// The menu is opened again so the camera button is up for the direct call below.
			Host.Tap(list.gameObject);
			Host.Run(0.4f);
			menu.OnClickButton("ButtonCamera"); // its button rises to y 224, under the reset one at 228
			Assert.NotNull(canvas.Find("PhotoPopUp(Clone)"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LevelHudShowsItsButtonsAndLeavesForTheMapOnceTheLeavePopupSaysSo()
		{
			Start();
			// Level mode is set before the menu is placed, so ShowNormalMenu picks the level
			// layout: camera and finish shown, map hidden.
			GameState.Instance.SetMode(GameState.Mode.Level);
			List<string> clicks = new List<string>();
			MenuController menu = Place(() =>
			{
				MenuController m = B.Ui("Menu", canvas).AddComponent<MenuController>();
				// Every button starts inactive at y 60 and calls its handler on click; the menu's
				// Show methods bring them in.
				Func<string, float, UnityEngine.Events.UnityAction, RawImage> btn = (name, x, click) =>
				{
					RawImage image = B.RawImage(name, m.transform, x, 60);
					image.gameObject.AddComponent<Button>().onClick.AddListener(click);
					image.gameObject.SetActive(false);
					return image;
				};
				m.btnCamera = btn("Btn_camera", -200, m.OnClickCamera);
				m.btnMap = btn("Btn_map", -100, m.OnClickMap);
				m.btnFinish = btn("Btn_finish", 100, m.OnClickFinish);
				m.btnSwitch = B.RawImage("Btn_switch", m.transform, 400, -300);
				// The home button is the only one left active, and it has no field. The test
				// reaches it by path and later expects ShowFinishButton to hide it.
				btn("Btn_home", 200, m.OnClickToHome).gameObject.SetActive(true);
				m.btnSkip = btn("Btn_skip", 521, m.OnClickSkip).transform;
				// The skip button's Img child starts with its Animator off; ShowSkip is expected
				// to turn it on.
				B.Go("Img", m.btnSkip).AddComponent<Animator>().enabled = false;
				return m;
			});
			menu.OnClickSkipAction += () => clicks.Add("skip");
			menu.Init();

			menu.ShowNormalMenu();
			menu.ShowSkip();
			menu.ShowSwitchMenu();
			// Half a second lets the show tweens land: the camera moves from y 60 to -49, skip to
			// x -97 and the switch to x -50.
			Host.Run(0.5f);
			Assert.True(menu.btnCamera.gameObject.activeSelf && menu.btnFinish.gameObject.activeSelf);
			Assert.False(menu.btnMap.gameObject.activeSelf);
			Assert.Equal(-49, Y(menu.btnCamera), 1);
			Assert.Equal(-97, X(menu.btnSkip), 1);
			Assert.Equal(-50, X(menu.btnSwitch), 1);
			Assert.True(menu.btnSkip.Find("Img").GetComponent<Animator>().enabled);
			Assert.True(Play.Heard("Sound/swish3"));
			Host.Tap(menu.btnSkip.gameObject);
			Assert.Equal(new[] { "skip" }, clicks);
			// Going home logs that SelectMode couldn't be loaded. That error stays the only one
			// through the end of the test.
			Play.Tap("Canvas/Menu/Btn_home");
			Host.Run(2);
			Assert.Single(Host.Errors, e => e.Contains("Scene 'SelectMode' couldn't be loaded"));

			// Hiding and then showing the finish button adds an IconParticle clone under it, hides
			// home and plays the unlock sound.
			menu.HideFinishButton();
			menu.ShowFinishButton();
			Assert.True(menu.btnFinish.gameObject.activeSelf);
			Assert.NotNull(menu.btnFinish.transform.Find("IconParticle(Clone)"));
			Assert.False(menu.transform.Find("Btn_home").gameObject.activeSelf);
			Assert.True(Play.Heard("UI/key_unlock"));

			Host.Tap(menu.btnCamera.gameObject);
			Host.Run(2);
			Play.Tap("Canvas/PhotoPopUp/container/BtnClose");
			Host.Run(2);
			Assert.Null(Host.Find("Canvas/PhotoPopUp"));

			// In Free mode the normal menu shows the map button; its leave popup's left button
			// leads to Map within five seconds.
			GameState.Instance.SetMode(GameState.Mode.Free);
			menu.ShowNormalMenu();
			Host.Run(0.5f);
			Host.Tap(menu.btnMap.gameObject);
			Host.Run(2);
			Play.Tap("Canvas/LeavePagePopup/container/Btns/BtnLeft");
			Host.Run(5);
			Assert.Equal("Map", Host.ActiveScene);
			Assert.Single(Host.Errors);
		}

		[Fact]
		public void ReferenceBarShowsTheLevelPictureHidesAndZooms()
		{
			Start();
			Level(GameState.Level.Level8, GameState.Subject.Soft, GameState.Charater.Charater3);
			RefBarController bar = Place(() =>
			{
				// The bar gets its own canvas at sorting order 8 inside the main one. Zooming
				// raises it to 11 and closing the zoom puts 8 back.
				Canvas own = B.Canvas("RefCanvas", 8, canvas);
				own.transform.localScale = Vector3.one;
				RefBarController r = B.Ui("RefBar", own.transform).AddComponent<RefBarController>();
				// Built at x 78, where it ends up shown. After the first frame the test expects it
				// tucked in at -43 with its content hidden, and back at 78 by three seconds.
				r.m_container = (RectTransform)B.Ui("container", r.transform, 78, 370, 200, 200).transform;
				r.m_content = B.Button("content", r.m_container, 0, 0, r.OnContentClick).transform;
				r.m_refImage = B.Image("ref", r.m_content);
				r.m_button = B.Button("button", r.m_container, 120, 0, r.OnBtnClick);
				r.m_btnImage = B.Image("arrow", r.m_button.transform);
				r.m_mask = B.Button("mask", r.transform, 0, 0, r.OnMaskClick).GetComponent<Image>();
				r.m_mask.gameObject.SetActive(false);
				return r;
			});
			Assert.Equal(-43, X(bar.m_container));
			Assert.False(bar.m_content.gameObject.activeSelf);

			Host.Run(3);
			// Level 8 with the Soft subject and Charater3 is expected to show
			// SelectLevel/Soft/2.png.
			Assert.Equal("SelectLevel/Soft/2.png", bar.m_refImage.sprite.texture.name);
			Assert.True(bar.m_content.gameObject.activeSelf);
			Assert.Equal(78, X(bar.m_container), 1);
			Host.Tap(bar.m_button.gameObject);
			Host.Run(0.7f);
			Assert.Equal(-43, X(bar.m_container), 1);

			// Tapping the picture zooms the container from 0.7 to 1.82 within 0.8 seconds and
			// hides the arrow button. The mask tap undoes both and hides the mask.
			Host.Tap(bar.m_content.gameObject);
			Assert.Equal(11, bar.transform.parent.GetComponent<Canvas>().sortingOrder);
			Host.Run(0.8f);
			Assert.Equal(1.82f, bar.m_container.localScale.x, 2);
			Assert.False(bar.m_button.gameObject.activeSelf);
			Host.Tap(bar.m_mask.gameObject);
			Host.Run(0.8f);
			Assert.Equal(0.7f, bar.m_container.localScale.x, 2);
			Assert.Equal(8, bar.transform.parent.GetComponent<Canvas>().sortingOrder);
			Assert.False(bar.m_mask.gameObject.activeSelf);
			Assert.True(Play.Heard("Sound/popup_open") && Play.Heard("Sound/popup_close"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GradeGivesStarsSavesTheScoreAndAsksForARatingBeforeTheMap()
		{
			Start();
			Level(GameState.Level.Level1, GameState.Subject.Hard, GameState.Charater.Charater1);
			// Built with three hidden stars and two hidden tips; opening is expected to light
			// every star and only the first tip for a full score.
			GradePopupController grade = Popup<GradePopupController>(p =>
			{
				p.m_bg = P.Image(p, "bg");
				p.m_targetImage = P.Image(p, "target", -150);
				p.m_customImage = B.RawImage("custom", p.container, 150);
				p.m_stars = new Transform[3];
				for (int i = 0; i < 3; i++) (p.m_stars[i] = P.Image(p, "Stars/" + i, 80 * i).transform).gameObject.SetActive(false);
				p.m_tips = new Transform[2];
				for (int i = 0; i < 2; i++) (p.m_tips[i] = P.Image(p, "Tips/" + i).transform).gameObject.SetActive(false);
				P.Button(p, "Btns/BtnReplay", -120, -170, p.OnReplayClick);
				P.Button(p, "Btns/BtnExit", 120, -170, p.OnExitClick);
			}, "UI/Grade/beijingban.png");

			Assert.Equal("UI/Grade/beijingban.png", grade.m_bg.sprite.texture.name);
			Assert.Equal("SelectLevel/Hard/1.png", grade.m_targetImage.sprite.texture.name);
			Assert.True(Array.TrueForAll(grade.m_stars, s => s.gameObject.activeSelf));
			Assert.True(grade.m_tips[0].gameObject.activeSelf && !grade.m_tips[1].gameObject.activeSelf);
			// all eight judged parts as the reference: full marks, "perfect"
			Assert.Equal(1f, PlayerPrefs.GetFloat("Level_score_1"));
			Assert.True(Play.Heard("VO/random/Perfect") && !Play.Heard("VO/random/Try more"));

			// Exit closes the grade popup and brings up the rate-us popup; only after that one
			// closes does the game reach Map.
			Play.Tap("Canvas/GradePopupController/container/Btns/BtnExit");
			Host.Run(2);
			Assert.Null(Host.Find("Canvas/GradePopupController"));
			Play.Tap("Canvas/RateUsPopUp/container/BtnClose");
			Host.Run(5);
			Assert.Equal("Map", Host.ActiveScene);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DesignResetRunsItsChoiceAndBackToMapGoesToTheMap()
		{
			Start();
			List<string> picks = new List<string>();
			DesignResetPopupController reset = Popup<DesignResetPopupController>(p =>
			{
				p.m_text = P.Image(p, "text");
				P.Button(p, "Btns/BtnLeft", -120, -170, () => p.OnItemClick(0));
				P.Button(p, "Btns/BtnRight", 120, -170, () => p.OnItemClick(1));
			}, "UI/Clear/clear_text.png");
			Assert.Equal("UI/Clear/clear_text.png", reset.m_text.sprite.texture.name);
			// Callbacks are set after the popup is open; the left button runs only the left one
			// and closes the popup.
			reset.SetLeftClickCallback(() => picks.Add("left"));
			reset.SetRightClickCallback(() => picks.Add("right"));
			Play.Tap("Canvas/DesignResetPopupController/container/Btns/BtnLeft");
			Host.Run(2);
			Assert.Equal(new[] { "left" }, picks);
			Assert.Null(Host.Find("Canvas/DesignResetPopupController"));

			BackToMapPopupController back = Popup<BackToMapPopupController>(p =>
			{
				p.bg = P.Image(p, "bg");
				p.btnYes = P.Button(p, "Btns/BtnYes", -120, -170, p.OnClickRight);
				p.btnNo = P.Button(p, "Btns/BtnNo", 120, -170, p.OnClickError);
			});
			// BackToMap's yes raises OnClickRightAction and also leads to Map within five seconds.
			back.OnClickRightAction += () => picks.Add("yes");
			Host.Tap(back.btnYes.gameObject);
			Host.Run(5);
			Assert.Equal(new[] { "left", "yes" }, picks);
			Assert.Equal("Map", Host.ActiveScene);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GiftBoxGivesItsRewardForADayAndCloses()
		{
			Start();
			List<string> done = new List<string>();
			PresentPopupController present = Popup<PresentPopupController>(p =>
			{
				// Built with its Animator off; opening is expected to switch it on.
				p.gameObject.AddComponent<Animator>().enabled = false;
				p.bg = P.Image(p, "bg");
				SkeletonAnimation[] boxes = new SkeletonAnimation[3];
				for (int i = 0; i < 3; i++)
				{
					Image box = P.Image(p, "box" + (i + 1), 200 * i - 200, -50);
					boxes[i] = box.gameObject.AddComponent<SkeletonAnimation>();
					box.gameObject.AddComponent<PresentPopupBoxController>();
					Button button = box.gameObject.AddComponent<Button>();
					// Boxes start non-interactable, and box3 is tapped only after OnAnimComplete.
					button.interactable = false;
					button.onClick.AddListener(() => p.OnClickBox(box));
				}
				p.box1 = boxes[0];
				p.box2 = boxes[1];
				p.box3 = boxes[2];
				p.moveCenter = B.Ui("moveCenter", p.container, 0, 40).transform;
				p.reward = B.Ui("reward", p.container).AddComponent<SpriteRenderer>();
				p.paticle = B.Particle("particle", p.container);
				// One reward entry: its img lv3 is expected as rewards/lv3.png, and its id
				// present_lv3 as unlocked on the map once a box opens.
				p.datas = new[] { new PresentPopupController.Data { lv = "3", id = "present_lv3", img = "lv3" } };
				p.autoMap = false;
			});
			present.OnComplete += () => done.Add("complete");
			present.onCloseEvent.AddListener(() => done.Add("closed"));
			Assert.True(present.GetComponent<Animator>().enabled);
			Assert.True(Play.Heard("sound/swish3"));
			present.OnAnimComplete(); // the event at the end of its opening clip

			// Picking box3 stops the popup's Animator, fades the other two boxes, moves box3 to
			// moveCenter and plays its "animation" track.
			Host.Tap(present.box3.gameObject);
			Host.Run(1);
			Assert.False(present.GetComponent<Animator>().enabled);
			Assert.Equal(0.9f, present.box1.skeleton.a, 3); // a tenth of its alpha a second
			Assert.Equal(0.9f, present.box2.skeleton.a, 3);
			Assert.Equal(present.moveCenter.localPosition, present.box3.transform.localPosition);
			Assert.Equal("animation", present.box3.state.GetCurrent(0).animationName);
			Assert.Equal("rewards/lv3.png", present.reward.sprite.texture.name);
			Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("present_lv3"));
			// Seven more seconds: OnComplete fires before onCloseEvent, and the popup is gone.
			Host.Run(7);
			Assert.Equal(new[] { "complete", "closed" }, done);
			Assert.Null(Host.Find("Canvas/PresentPopupController"));
			Assert.True(Play.Heard("sound/Magic Points"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AdBlockerTakesTouchesWhileShownAndTheMoreGamesTestViewPreloadsItsIcon()
		{
			Start();
			int clicks = 0;
			BlockLayerAds blocker = null;
			MoregameTestController view = Place(() =>
			{
				B.Button("button", canvas, 0, 0, () => clicks++);
				// A separate canvas at sorting order 1000 holding a full-screen blocker. It is
				// given no parent and starts inactive, so the button takes taps until Show.
				Canvas top = B.Canvas("BlockLayerAds", 1000);
				blocker = top.gameObject.AddComponent<BlockLayerAds>();
				B.Blocker("block", top.transform);
				top.gameObject.SetActive(false);
				MoregameTestController v = B.Go("MoregameTest").AddComponent<MoregameTestController>();
				v.preLoadTextures = B.Preload(new[] { "UI/Test/mg.png" });
				return v;
			});
			// Show swallows the tap on the button below it; Remove lets the next tap through.
			blocker.Show();
			Play.Tap("Canvas/button");
			Assert.Equal(0, clicks);
			blocker.Remove();
			Play.Tap("Canvas/button");
			Assert.Equal(1, clicks);

			// Preloading finishes within a tenth of a second and keys each sprite by its path.
			view.StartPreLoad();
			Host.Run(0.1f);
			Assert.True(view.isPreloaded);
			Assert.Equal("UI/Test/mg.png", view.loadedSprite["UI/Test/mg.png"].texture.name);
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// Builds a left, a right and a narration bubble, each a background image with a Text
		/// child, and stores them by reflection in T's public fields named partBg and partTxt.
		/// GetField returns null for a field T lacks, so SetValue then throws.
		/// </summary>
		static T Talk<T>(string name) where T : MonoBehaviour
		{
			GameObject go = B.Ui(name, canvas);
			T talk = go.AddComponent<T>();
			foreach (string part in new[] { "left", "right", "narration" })
			{
				RectTransform bg = (RectTransform)B.Image(part + "Bg", go.transform).transform;
				RectTransform txt = (RectTransform)B.Ui(part + "Txt", bg).transform;
				txt.gameObject.AddComponent<Text>();
				typeof(T).GetField(part + "Bg").SetValue(talk, bg);
				typeof(T).GetField(part + "Txt").SetValue(talk, txt);
			}
			return talk;
		}

		[Fact]
		public void SpeechBubblesShowTheLineWithItsVoiceForItsTimeAndTheSecondKindFlipsThem()
		{
			Start();
			TalkUIController talk = null;
			TalkUIController2 talk2 = Place(() =>
			{
				talk = Talk<TalkUIController>("Talk");
				return Talk<TalkUIController2>("Talk2");
			});
			string[] line = { "VO/12-Oh, I really", "Oh, I really need a good clean!" };
			// Say is a local coroutine that records how long ShowLeft's wait took, counted from
			// this start time.
			float start = Time.time, said = 0;
			IEnumerator Say()
			{
				yield return talk.ShowLeft(line);
				said = Time.time - start;
			}
			talk.StartCoroutine(Say());
			talk2.ShowLeft(line);
			Host.Run(0.6f);
			// The first kind shows the left bubble mirrored on x; the second also flips it on y.
			// The right side follows the same pattern: (1,1,1) against (1,-1,1).
			Assert.Equal(new Vector3(-1, 1, 1), talk.leftBg.localScale);
			Assert.Equal(new Vector3(-1, -1, 1), talk2.leftBg.localScale);
			Assert.Equal(line[1], talk.leftTxt.GetComponent<Text>().text);
			Assert.True(Play.Heard("VO/12-Oh, I really"));
			Host.Run(2);
			// The wait is expected to equal the text length over 14: the line's 31 characters give
			// about 2.2 seconds.
			Assert.Equal(line[1].Length / 14f, said, 1);

			// ShowRight also hides the left bubble.
			talk.ShowRight(new[] { "VO/13-Ouch", "Ouch" });
			talk2.ShowRight(new[] { "VO/13-Ouch", "Ouch" });
			Host.Run(0.6f);
			Assert.False(talk.leftBg.gameObject.activeSelf);
			Assert.Equal(new Vector3(1, 1, 1), talk.rightBg.localScale);
			Assert.Equal(new Vector3(1, -1, 1), talk2.rightBg.localScale);
			// Hide shrinks the right bubble to zero scale and hides its text within 0.6 seconds.
			talk.Hide();
			Host.Run(0.6f);
			Assert.False(talk.rightTxt.gameObject.activeSelf);
			Assert.Equal(Vector3.zero, talk.rightBg.localScale);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TestEntryPicksALevelForTheMissingHairSceneAndItsButtonShowsOnlyWhenConfigured()
		{
			Play.Start("TestEntry");
			Host.Run(0.5f);
			// The Lv8 entry sets the same mode, level, subject and character that Level() sets in
			// the reference-bar test, with hat custom index 2 against target 1.
			Play.Tap("Canvas/Lv8");
			GameState g = GameState.Instance;
			Assert.Equal(GameState.Mode.Level, g.GetMode());
			Assert.Equal(GameState.Level.Level8, g.GetLevel());
			Assert.Equal("Soft", g.GetSubjectStr());
			Assert.Equal(GameState.Charater.Charater3, g.GetCharater());
			Assert.Equal(2, g.GetMatchCustomIndex(GameState.MatchType.Hat));
			Assert.Equal(1, g.GetMatchTargetIndex(GameState.MatchType.Hat));
			// Loading Hair fails with one logged error, and the active scene stays TestEntry.
			Host.Run(1);
			Assert.Single(Host.Errors, e => e.StartsWith("[error] Scene 'Hair' couldn't be loaded because it has not been added to the build settings"));
			Assert.Equal("TestEntry", Host.ActiveScene);

			Host.OpenScene("Map");
			// With the default config, show places nothing.
			TestEntryButton.Instance.show();
			Assert.Null(Host.Find("Canvas/TestEntryButton"));
			GameConfig.testEntryTest = GameConfig.TestEntryTest.TestEntryButton;
			// The config is static and shared by every test, so finally restores None even if show
			// throws.
			try
			{
				TestEntryButton.Instance.show();
			}
			finally
			{
				GameConfig.testEntryTest = GameConfig.TestEntryTest.None;
			}
			// One step before the button is tapped by its path.
			Host.Step();
			Play.Tap("Canvas/TestEntryButton");
			Assert.Equal("TestEntry", Host.ActiveScene);
		}

		[Fact]
		public void GroundScrollsByItselfFollowsADragAndFlingsOn()
		{
			Start();
			GroundScroll ground = Place(() =>
			{
				GroundScroll g = B.Go("GroundScroll").AddComponent<GroundScroll>();
				g.canvas = (RectTransform)canvas;
				g.m_container = B.Go("ground", g.transform).transform;
				g.m_blocks = new GroundScrollBlock[3];
				g.m_scrollPosTFs = new Transform[3];
				for (int i = 0; i < 3; i++)
				{
					// Blocks at x -7.68, -2.56 and 2.56, 5.12 apart, with scroll markers at x 0, 2
					// and 4.
					g.m_blocks[i] = B.Go("block" + i, g.m_container, 5.12f * i - 7.68f).AddComponent<GroundScrollBlock>();
					g.m_blocks[i].gameObject.layer = LayerMask.NameToLayer("GroundScrollLayer");
					g.m_scrollPosTFs[i] = B.Go("pos" + i, g.m_container, 2f * i).transform;
				}
				return g;
			});
			Transform block = ground.m_blocks[1].transform;
			// A drag that ends where it started leaves the ground at 0.
			Host.Drag(block.gameObject, new[] { new Vector3(0, 0, 0) });
			Assert.Equal(0, ground.m_container.position.x);

			ground.StartCoroutine(ground.ScrollAuto());
			// Auto scroll moves the ground 0.4 to the left in two seconds, 0.2 a second.
			Host.Run(2);
			Assert.Equal(-0.4f, ground.m_container.position.x, 1);
			// Dragging the middle block two units right moves the ground past 1. After release it
			// keeps going more than 0.5 in half a second.
			Host.Drag(block.gameObject, new[] { block.position + new Vector3(2, 0, 0) });
			float released = ground.m_container.position.x;
			Assert.True(released > 1, "follows the finger: " + released);
			Host.Run(0.5f);
			Assert.True(ground.m_container.position.x - released > 0.5f, "flung on to the right");
			Host.Run(2);
			float x = ground.m_container.position.x;
			Host.Run(1);
			// Once the fling settles the ground keeps moving right at 0.4 a second, checked to two
			// decimals.
			Assert.Equal(0.4f, ground.m_container.position.x - x, 2);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MapSignMovesRoadNodesShowTheirStateAndThePathGrows()
		{
			Play.Start("Map");
			Host.Run(1);
			List<string> ends = new List<string>();
			MapSign sign = null;
			MapRoadNode node = null;
			MapTreePath path = Place(() =>
			{
				// The opened map's MapManager supplies the particle that ClickAnim moves and
				// plays.
				MapManager.Instance.togetherParticle = B.Particle("togetherParticle", null);
				Transform roads = B.Go("roads").transform;
				// Roads L1 to L3 sit at (2,1), (4,0) and (6,1): x is 2i and y is i % 2.
				for (int i = 1; i <= 3; i++) B.Go("L" + i, roads, 2 * i, i % 2);
				sign = B.Sprite("sign", null).gameObject.AddComponent<MapSign>();
				sign.m_roadsTF = roads;
				node = B.Sprite("node", null, -3, 0).gameObject.AddComponent<MapRoadNode>();
				node.gameObject.AddComponent<BoxCollider2D>();
				node.m_num = B.Sprite("state", node.transform).transform;
				B.Sprite("num", node.m_num);
				node.mapStatusGray = Resources.Load<Sprite>("Map/node_gray");
				node.mapStatusUnPlayed = Resources.Load<Sprite>("Map/node_unplayed");
				node.mapStatusPlayed = Resources.Load<Sprite>("Map/node_played");
				MapTreePath p = B.Go("path").AddComponent<MapTreePath>();
				p.m_fromSprite = B.Sprite("from", p.transform);
				p.m_fromSprite.sprite = Resources.Load<Sprite>("Map/path");
				p.m_fromCoverSprite = B.Sprite("cover", p.transform);
				p.m_endAction = () => ends.Add("end");
				return p;
			});

			// Moving from road 1 to road 3 returns 7. At 2 seconds the sign faces left with scale
			// x -1; by 7.1 seconds it stands on L3 at (6,1,0) with zero scale.
			Assert.Equal(7, sign.Move(1, 3));
			Host.Run(2);
			Assert.Equal(new Vector3(-1, 1, 0), sign.transform.localScale);
			Host.Run(5.1f);
			Assert.Equal(new Vector3(6, 1, 0), sign.transform.localPosition);
			Assert.Equal(Vector3.zero, sign.transform.localScale);

			// Gray disables the collider and shows the gray state sprite; Played enables it again
			// and tints the number (46,113,226).
			node.SetNodeState(MapRoadNode.State.Gray);
			Assert.False(node.GetComponent<Collider2D>().enabled);
			Assert.Equal("Map/node_gray", node.m_num.GetComponent<SpriteRenderer>().sprite.name);
			node.SetNodeState(MapRoadNode.State.Played);
			Assert.True(node.GetComponent<Collider2D>().enabled);
			Assert.Equal((Color)new Color32(46, 113, 226, 255), node.m_num.Find("num").GetComponent<SpriteRenderer>().color);
			node.ClickAnim();
			Assert.Equal(node.transform.position, MapManager.Instance.togetherParticle.transform.position);
			Assert.True(MapManager.Instance.togetherParticle.isPlaying);

			// Go grows the cover's height from 0 by about 0.64 a second to 1.28, then calls
			// m_endAction once; Back shrinks it to 0 within 2.1 seconds.
			path.Go();
			Assert.Equal(0, path.m_fromCoverSprite.size.y);
			Host.Run(1);
			Assert.Equal(0.64f, path.m_fromCoverSprite.size.y, 1);
			Host.Run(1.1f);
			Assert.Equal(1.28f, path.m_fromCoverSprite.size.y, 2);
			Assert.Equal(new[] { "end" }, ends);
			path.Back();
			Host.Run(2.1f);
			Assert.Equal(0, path.m_fromCoverSprite.size.y, 2);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MapLightsTwinkleOneAtATime()
		{
			Start();
			MapLightController lights = Place(() =>
			{
				GameObject go = B.Go("lights");
				for (int i = 0; i < 4; i++) B.Sprite("light" + i, go.transform, i, 0);
				return go.AddComponent<MapLightController>();
			});
			// Counts the lights whose alpha is below 0.99.
			Func<int> dim = () => Array.FindAll(lights.GetComponentsInChildren<SpriteRenderer>(), l => l.color.a < 0.99f).Length;
			// One light is dim at 0.5 seconds, none at 1.7 and one again at 3.5, so they twinkle
			// one at a time.
			Host.Run(0.5f);
			Assert.Equal(1, dim());
			Host.Run(1.2f);
			Assert.Equal(0, dim());
			Host.Run(1.8f);
			Assert.Equal(1, dim());
		}

		[Fact]
		public void MapTestPageGoesOnToTheMapAndThePageBenchMeasuresTheScreen()
		{
			Start();
			Place(() =>
			{
				B.Go("PageBench").AddComponent<PageBenchController>().m_pages = new[] { B.Go("page").AddComponent<PageBenchPage>() };
				return B.Go("MapTestManager").AddComponent<MapTestManager>();
			});
			// The bench's ww line is logged during the first frame.
			Assert.Contains("[log] ####  ww  ####10.24", Host.Lines);
			Host.Run(0.9f);
			// At 0.9 seconds no scene is active; by 4.9 seconds the manager has loaded Map.
			Assert.Equal("", Host.ActiveScene);
			Host.Run(4);
			Assert.Equal("Map", Host.ActiveScene);
		}

		[Fact]
		public void SideBarsSlideInWithTheirToolsAndOutWithTheirSounds()
		{
			Start();
			ToolBench bench = null;
			ToolSidebar bar = Place(() =>
			{
				// The bench is built at x -90; Show slides it to 0 like the sidebar.
				bench = B.Ui("ToolBench", canvas, -90).AddComponent<ToolBench>();
				ToolSidebar s = B.Ui("ToolSidebar", canvas).AddComponent<ToolSidebar>();
				s.m_toolTransforms = new Transform[2];
				bench.m_toolTransforms = new Transform[2];
				for (int i = 0; i < 2; i++)
				{
					(s.m_toolTransforms[i] = B.Ui("tool" + i, s.transform, 0, 100 * i).transform).gameObject.AddComponent<ToolSidebarItem>();
					bench.m_toolTransforms[i] = B.Ui("tool" + i, bench.transform, 0, 100 * i).transform;
				}
				return s;
			});
			// The sidebar hides itself and moves to x -200 in its first frame.
			Assert.False(bar.gameObject.activeSelf);
			Assert.Equal(-200, X(bar));

			bar.Show();
			bench.Show();
			// BlockLayer2 holds back touches while the bars slide and is gone once they are in;
			// four swish3 sounds play on the way.
			Assert.NotNull(Host.Find("BlockLayer2"));
			Assert.Equal(-200, X(bar.m_toolTransforms[1]));
			Host.Run(0.5f);
			Assert.True(Play.Heard("Sound/sidebar"));
			Host.Run(1);
			Assert.Equal(0, X(bar), 1);
			Assert.Equal(0, X(bench), 1);
			Assert.Equal(0, X(bar.m_toolTransforms[1]), 1);
			Assert.Equal(0, X(bench.m_toolTransforms[0]), 1);
			Assert.Equal(4, Host.Lines.FindAll(l => l.StartsWith("[audio] Sound/swish3")).Count);
			Assert.Null(Host.Find("BlockLayer2"));

			// A tick is added for the first tool. The second already has a FinishTick child, so
			// ShowToolFinishTick leaves the count at 1.
			bench.ShowToolFinishTick(bench.m_toolTransforms[0]);
			B.Go("FinishTick", bench.m_toolTransforms[1]);
			bench.ShowToolFinishTick(bench.m_toolTransforms[1]);
			Assert.Equal(1, bench.m_finishCount);
			// Reset zeroes the count at once; the tick under the second tool is checked only after
			// a Step.
			bench.Reset();
			Host.Step();
			Assert.Equal(0, bench.m_finishCount);
			Assert.Null(bench.m_toolTransforms[1].Find("FinishTick"));

			// Hiding plays the rope sound and deactivates both bars, with the sidebar back at x
			// -200.
			bar.Hide();
			bench.Hide();
			Host.Run(0.5f);
			Assert.True(Play.Heard("UI/rope_swing"));
			Assert.False(bar.gameObject.activeSelf || bench.gameObject.activeSelf);
			Assert.Equal(-200, X(bar), 1);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ConfigTextReadsItsKeysFromTheCsv()
		{
			Start();
			// Rows are id,key,value. The second value is quoted with doubled quotes inside, and
			// getValue returns it unescaped.
			Host.RegisterText("StoryContentScripts/popup_text.csv", "1,rate_title,Rate us!\n2,rate_text,\"If you like it, \"\"rate\"\" it\"");
			Assert.Equal("Rate us!", ConfigText.GetInstance().getValue("rate_title"));
			Assert.Equal("If you like it, \"rate\" it", ConfigText.GetInstance().getValue("rate_text"));
		}

		[Fact]
		public void APopupImageLoadedOverTheProjectsArtLeavesThatArtWhole()
		{
			Start();
			// Shown through BasePopUp.Show as BraidPopupGame, so its tap path starts at
			// BraidPopupGame.
			BraidPopupGameController braid = BasePopUp.Show<BraidPopupGameController>("BraidPopupGame", null);
			Sprite art = Resources.Load<Sprite>("Lv2/braid_popup/slide/1/state1_1");
			braid.m_slide1.GetComponent<Image>().sprite = art; // the picture the prefab's slide holds
			Host.Run(2);
			Play.Tap("BraidPopupGame/container/select/1");
			Host.Run(1);
			// Unity's bool test on an object is false once it is destroyed. This checks that
			// loading the slide's new image left the replaced art and its texture alive.
			Assert.True(art && art.texture);
			Assert.Equal("Lv2/braid_popup/slide/1/state1_1.png", braid.m_slide1.GetComponent<Image>().sprite.name);
		}

		[Fact]
		public void OtherPopupBaseLoadsItsImagesOpensAndCloses()
		{
			Start();
			List<string> events = new List<string>();
			BasePopUp2 popup = Place(() =>
			{
				GameObject root = B.Ui("BasePopUp2", canvas, 0, 0, Screen.width, Screen.height);
				BasePopUp2 p = root.AddComponent<BasePopUp2>();
				p.mask = B.Blocker("mask", root.transform);
				p.container = (RectTransform)B.Ui("container", root.transform, 0, 0, 640, 480).transform;
				// Two preloads: bg keeps the default Clamp wrap and pattern is set to Repeat; each
				// lands in loadedTexture2D under its path.
				p.preLoadTextures = B.Preload(new[] { "UI/Popup/bg.png" }, "UI/Popup/pattern.png");
				p.preLoadTextures[1].warpMode = BasePageManager.WarpMode.Repeat;
				p.onStartEvent.AddListener(() => events.Add("start"));
				p.onShowEvent.AddListener(() => events.Add("show"));
				p.onCloseEvent.AddListener(() => events.Add("close"));
				return p;
			});
			// The container starts at zero scale and grows to one within 1.5 seconds, firing start
			// and then show.
			Assert.Equal(Vector3.zero, popup.container.localScale);
			Host.Run(1.5f);
			Assert.Equal(new[] { "start", "show" }, events);
			Assert.Equal(Vector3.one, popup.container.localScale);
			Assert.Equal("UI/Popup/bg.png", popup.loadedSprite["UI/Popup/bg.png"].texture.name);
			Assert.Equal(TextureWrapMode.Clamp, popup.loadedTexture2D["UI/Popup/bg.png"].wrapMode);
			Assert.Equal(TextureWrapMode.Repeat, popup.loadedTexture2D["UI/Popup/pattern.png"].wrapMode);
			Assert.True(Play.Heard("sound/pop_up_open2"));

			// Closing blocks touches with BlockLayer2 until the popup is destroyed, then fires
			// close.
			popup.Close();
			Assert.NotNull(Host.Find("BlockLayer2"));
			Host.Run(1.5f);
			Assert.Equal(new[] { "start", "show", "close" }, events);
			Assert.Null(Host.Find("Canvas/BasePopUp2"));
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.Empty(Host.Errors);
		}
	}
}
