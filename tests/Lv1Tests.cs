/*
 * Plays level 1 through the Play and Host helpers. Each test opens the scene and replays the
 * earlier steps through Upto. It then does one step by dragging or tapping, and checks the sounds,
 * sprites and ticks, and which tool is freed next. The step helpers run in a fixed order (foam,
 * brows, pimples, mask, eye masks), and each input is followed by a Host.Run wait long enough for
 * its animations before the next input. Progress hooks a tool's drag so the bar's values can be
 * read after the drag. The last two tests drive TickController and CheckLevelFinish directly and
 * count the finish log line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Level 1, the Paris facial, played step by step from the player's input; and the level's finish rule.
	public class Lv1Tests
	{
		/// <summary>
		/// Bar is the prefix of the side bar's tools and Icons that of the eye-mask icons on the
		/// second bar; both are joined to short names to form full scene paths.
		/// </summary>
		const string Bar = "Canvas/ToolSideBar/";
		const string Icons = "Canvas/SideBar2nd/Lv1EyemaskIcons/";

		/// <summary>
		/// Both casts assume level 1's manager is the singleton in play; with another level's
		/// manager loaded, the casts throw InvalidCastException.
		/// </summary>
		static Lv1UIController Ui { get { return (Lv1UIController)BaseSalonManager.Instance.uiController; } }
		static Lv1Manager Manager { get { return (Lv1Manager)BaseSalonManager.Instance; } }

		// drags the tool through the centres of the given objects
		static void Drag(string tool, params string[] through)
		{
			// Each path becomes its object's centre, and the drag passes through them in the order
			// given; Brows, for example, pulls the tweezers across all six hairs in one stroke.
			Host.Drag(Play.Find(tool), Array.ConvertAll(through, p => Host.Centre(Play.Find(p))));
		}

		/// <summary>
		/// Drags a tool over an area. It is used for the painting tools (foam, rinse, mask and
		/// peel), whose work fills the progress bar.
		/// </summary>
		static void Over(string tool, string area)
		{
			Host.DragOver(Play.Find(tool), Play.Find(area));
		}

		// the progress bar's values while the tool is dragged
		static List<float> Progress(string tool)
		{
			// The list comes back empty and is filled by the handler during later drags, one value
			// per drag event while the bar is shown. The handler is never removed, so it keeps
			// recording for every later drag of that tool in the test; tests read the last entry,
			// or the first as with the peel.
			List<float> seen = new List<float>();
			Play.Find(tool).GetComponent<UGUIDrag>().OnDragAction += (d, e) => { if (Ui.m_progressBar.gameObject.activeSelf) seen.Add(Ui.m_progressBar.progress); };
			return seen;
		}

		static bool Ticked(string tool)
		{
			// A tool without a FinishTick child counts as not ticked instead of throwing.
			Transform tick = Play.Find(tool).transform.Find("FinishTick");
			return tick != null && tick.gameObject.activeSelf;
		}

		static bool Active(string path)
		{
			// A null from Host.Find counts as not active, and activeInHierarchy is false when any
			// parent is off.
			GameObject go = Host.Find(path);
			return go != null && go.activeInHierarchy;
		}

		static void Foam()
		{
			// Foam, then rinse, each given a second before the next input.
			Over(Bar + "Tool_foam", "View/face");
			Host.Run(1);
			Over(Bar + "Tool_foamClean", "View/face");
			Host.Run(1);
		}

		static void Brows()
		{
			Drag(Bar + "Tool_eyebrow", "View/brows/0", "View/brows/1", "View/brows/2", "View/brows/3", "View/brows/4", "View/brows/5");
			Host.Run(3);
		}

		static void Pimple(int i, bool squeeze = true)
		{
			// Opens the magnifier popup for pimple i. Then it either squeezes by dragging the
			// popup's pimple one unit along x, or shuts the popup with BtnClose; the 4-second wait
			// covers the squeeze and the popup closing.
			Drag(Bar + "Tool_ance", "View/pimples/" + i);
			Host.Run(2);
			if (squeeze) Host.Drag(Play.Find("AncePopup/container/ance"), new[] { new Vector3(1, 0, 0) });
			else Play.Tap("AncePopup/container/BtnClose");
			Host.Run(4);
		}

		static void Pimples()
		{
			for (int i = 0; i < 3; i++) Pimple(i);
		}

		static void Mask()
		{
			// The mask needs a tap to open its popup and a tap on Mix before it can be painted on
			// and peeled.
			Play.Tap(Bar + "Tool_mask");
			Host.Run(2);
			Play.Tap("MaskSpaPopup/container/BtnMix");
			Host.Run(3);
			Over(Bar + "Tool_mask", "View/face");
			Host.Run(1);
			Over(Bar + "Tool_maskClean", "View/face");
			Host.Run(1);
		}

		static void EyeMasks()
		{
			Play.Tap(Bar + "Tool_eyemask");
			Host.Run(1);
			// Icon 0 goes to the left eye and icon 2 to the right; the 7-second wait covers the
			// blocked pause before the plate is ready, which the eye-mask test times at 6 seconds.
			Drag(Icons + "0", "View/eyes/left");
			Host.Run(2);
			Drag(Icons + "2", "View/eyes/right");
			Host.Run(7);
			Drag("View/eyes/left", "Canvas/plate");
			Host.Run(1);
			Drag("View/eyes/right", "Canvas/plate");
			Host.Run(2);
		}

		// level 1 opened, its tool bar in, and the steps before `step` (1 to 5) done
		static void Upto(int step)
		{
			// Only the first step-1 helpers run: Upto(1) runs none, Upto(3) runs Foam and Brows,
			// and Upto(5) runs all four. A step above 5 reads past the array and throws
			// IndexOutOfRangeException.
			Play.Start("Lv1");
			Host.Run(3);
			Action[] steps = { Foam, Brows, Pimples, Mask };
			for (int i = 0; i < step - 1; i++) steps[i]();
		}

		[Fact]
		public void FoamThenRinseTicksAndOpensTheBrows()
		{
			Upto(1);
			// Plucking before the face is washed must do nothing: the first hair keeps alpha 1, so
			// the tweezers are locked at this point.
			Drag(Bar + "Tool_eyebrow", "View/brows/0");
			Host.Run(1);
			Assert.Equal(1f, Play.Find("View/brows/0").GetComponent<SpriteRenderer>().color.a);

			List<float> foamBar = Progress(Bar + "Tool_foam");
			Over(Bar + "Tool_foam", "View/face");
			Host.Run(1);
			// After the foam pass the bar's last value is 1, the face sprite is faded to alpha 0,
			// and 25 foam pieces sit under the face.
			Assert.Equal(1f, foamBar[foamBar.Count - 1]);
			Assert.True(Play.Heard("VO/10-Let's clean"));
			Assert.Equal(0f, Play.Find("View/face").GetComponent<SpriteRenderer>().color.a);
			Assert.Equal(25, Play.Find("View/face/foams").transform.childCount);
			Assert.False(Active(Bar + "Tool_foam"));
			Assert.True(Manager.m_fullParticle.isPlaying);

			List<float> rinseBar = Progress(Bar + "Tool_foamClean");
			Over(Bar + "Tool_foamClean", "View/face");
			Host.Run(1);
			Assert.Equal(1f, rinseBar[rinseBar.Count - 1]);
			Assert.Equal(0, Play.Find("View/face/foams").transform.childCount);
			Assert.True(Play.Heard("VO/11-Nice and cle"));
			// The rinse gives the level's first tick (count 1) and frees the tweezers, whose
			// Target image turns white.
			Assert.True(Ticked(Bar + "Tool_foamClean"));
			Assert.Equal(1, TickController.Instance.count);
			Assert.True(Play.Find(Bar + "Tool_eyebrow").GetComponent<UGUIDrag>().enabled);
			Assert.Equal(Color.white, Play.Find(Bar + "Tool_eyebrow/Target").GetComponent<Image>().color);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TweezersPluckEveryHairThenTickAndPluckedOnesCountOnce()
		{
			Upto(2);
			// Two passes over the same three hairs pluck only half the brows, and the repeats must
			// not count toward the six, so no tick comes yet.
			for (int pass = 0; pass < 2; pass++)
			{
				Drag(Bar + "Tool_eyebrow", "View/brows/0", "View/brows/1", "View/brows/2");
				Host.Run(3);
			}
			Assert.False(Ticked(Bar + "Tool_eyebrow"));
			Assert.True(Play.Find(Bar + "Tool_eyebrow").GetComponent<UGUIDrag>().enabled);
			Drag(Bar + "Tool_eyebrow", "View/brows/3", "View/brows/4", "View/brows/5");
			Host.Run(3);
			// Every hair ends transparent, turned 90 degrees and at y 0.2, each compared to three
			// decimal places.
			foreach (Transform hair in Play.Find("View/brows").transform)
			{
				Assert.Equal(0f, hair.GetComponent<SpriteRenderer>().color.a);
				Assert.Equal(90f, hair.localEulerAngles.z, 3);
				Assert.Equal(0.2f, hair.position.y, 3);
			}
			Assert.True(Play.Heard("VO/12-Oh, I really"));
			Assert.True(Ticked(Bar + "Tool_eyebrow"));
			Assert.False(Play.Find(Bar + "Tool_eyebrow").GetComponent<UGUIDrag>().enabled);
			Assert.True(Play.Find(Bar + "Tool_ance").GetComponent<UGUIDrag>().enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SqueezedPimplesGoAndClosingTheGlassLeavesOne()
		{
			Upto(3);
			// Closing the magnifier without squeezing destroys the popup but leaves pimple 0,
			// plays neither sound, and keeps the tool's Target showing for another try.
			Pimple(0, false);
			Assert.Null(Host.Find("AncePopup"));
			Assert.True(Active("View/pimples/0"));
			Assert.False(Play.Heard("VO/15-Ouch") || Play.Heard("Sound/tool_complete"));
			Assert.True(Active(Bar + "Tool_ance/Target"));

			Drag(Bar + "Tool_ance", "View/pimples/0");
			Host.Run(2);
			AncePopupController popup = Play.Find("AncePopup").GetComponent<AncePopupController>();
			Assert.Same(Play.Find("View/pimples/0").transform, popup.scaleCenter);
			Host.Drag(Play.Find("AncePopup/container/ance"), new[] { new Vector3(1, 0, 0) });
			// At 0.3 s the second squeeze frame is shown and the pimple image is hidden; after 3.7
			// s more (4 in all) the popup is gone.
			Host.Run(0.3f);
			Assert.True(popup.m_anceAnims[1].gameObject.activeSelf);
			Assert.False(popup.ance.GetComponent<Image>().enabled);
			Host.Run(3.7f);
			Assert.True(Play.Heard("VO/15-Ouch") && Play.Heard("Sound/tool_complete"));
			Assert.Null(Host.Find("AncePopup"));
			Assert.False(Active("View/pimples/0"));
			Assert.True(Manager.m_starBlinkSmall.isPlaying);
			// The small star plays at the fixed point (-0.8, -0.1, 0) after the squeeze.
			Assert.Equal(new Vector3(-0.8f, -0.1f, 0), Manager.m_starBlinkSmall.transform.position);
			Assert.False(Ticked(Bar + "Tool_ance"));

			// Only the third squeezed pimple ticks the tool, and that tick turns on the mask
			// tool's touch scale.
			Pimple(1);
			Pimple(2);
			Assert.True(Ticked(Bar + "Tool_ance"));
			Assert.True(Play.Find(Bar + "Tool_mask").GetComponent<UITouchScale>().enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MaskIsMixedPaintedOnThenPeeledOff()
		{
			Upto(4);
			Play.Tap(Bar + "Tool_mask");
			Host.Run(2);
			Play.Tap("MaskSpaPopup/container/BtnMix");
			Host.Run(3);
			Assert.Null(Host.Find("MaskSpaPopup"));
			Assert.True(Play.Heard("VO/17-Good job! No"));
			Assert.False(Play.Find(Bar + "Tool_mask").GetComponent<UITouchScale>().enabled);
			Assert.True(Active(Bar + "Tool_mask/Target"));

			List<float> paint = Progress(Bar + "Tool_mask");
			Over(Bar + "Tool_mask", "View/face");
			Host.Run(1);
			// Painting stops the bar at 0.5 and the peel starts from 0.5 and ends at 1, so the
			// mask fills the first half of the same bar and the peel the second. Painting also
			// hides the freckles.
			Assert.Equal(0.5f, paint[paint.Count - 1]);
			Assert.False(Active("View/face/freckle"));
			Assert.False(Active(Bar + "Tool_mask"));

			List<float> peel = Progress(Bar + "Tool_maskClean");
			Over(Bar + "Tool_maskClean", "View/face");
			Host.Run(1);
			Assert.Equal(0.5f, peel[0]);
			Assert.Equal(1f, peel[peel.Count - 1]);
			Assert.True(Ticked(Bar + "Tool_maskClean"));
			// The fourth tick is foam, brows, pimples and mask.
			Assert.Equal(4, TickController.Instance.count);
			Assert.True(Play.Find(Bar + "Tool_eyemask").GetComponent<UITouchScale>().enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EyeMasksOnBothEyesThenOntoThePlate()
		{
			Upto(5);
			Play.Tap(Bar + "Tool_eyemask");
			Host.Run(1);
			Assert.True(Active(Icons + "0"));
			Drag(Icons + "0", "View/eyes/left");
			Host.Run(2);
			Drag(Icons + "2", "View/eyes/right");
			Host.Run(1);
			SpriteRenderer left = Play.Find("View/eyes/left").GetComponent<SpriteRenderer>();
			SpriteRenderer right = Play.Find("View/eyes/right").GetComponent<SpriteRenderer>();
			// Icon 0 gives sprite 1 and icon 2 gives sprite 3, so the sprite's number is the icon
			// index plus one.
			Assert.Equal("Lv1/eyemask/1.png", left.sprite.name);
			Assert.Equal("Lv1/eyemask/3.png", right.sprite.name);
			Assert.True(left.enabled && right.enabled);
			Assert.True(Play.Heard("VO/18-Say goodbye"));
			Assert.False(Active("View/eyeblack_l") || Active("View/eyeblack_r"));
			// While BlockLayer2 is up, input is held off; 6 seconds later the plate sits at x 250,
			// the block is gone and the bowl tip shows.
			Assert.True(Active("BlockLayer2"));
			Assert.True(Ui.m_progressBar.gameObject.activeSelf);

			Host.Run(6);
			Assert.Equal(250f, Ui.m_plate.anchoredPosition.x, 3);
			Assert.False(Active("BlockLayer2"));
			Assert.True(Active("View/bowlTip"));
			Drag("View/eyes/left", "Canvas/plate");
			Host.Run(1);
			Drag("View/eyes/right", "Canvas/plate");
			// After the 1.6-second wait both masks are children of the plate. The fifth tick is
			// given, the eye-mask tool is locked again and the second bar is hidden.
			Host.Run(1.6f);
			Assert.Same(Ui.m_plate, left.transform.parent);
			Assert.Same(Ui.m_plate, right.transform.parent);
			Assert.True(Ticked(Bar + "Tool_eyemask"));
			Assert.False(Play.Find(Bar + "Tool_eyemask").GetComponent<UITouchScale>().enabled);
			Assert.False(Active("Canvas/SideBar2nd"));
			Assert.Equal(5, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FromTheMapThroughTheLevelBackToTheMapWithNodeTwoOpen()
		{
			// Plays the whole game path: the map, node 1, all five steps, then back to the map.
			Play.Start("Map");
			Host.Run(3);
			Play.Tap("Map/Lv1");
			Host.Run(10);
			Assert.Equal("Lv1", Host.ActiveScene);
			Foam();
			Brows();
			Pimples();
			Mask();
			EyeMasks();
			// Finishing level 1 saves an unlock level of 1, and the star plays on the finish
			// button.
			Assert.Equal(1, UnlockManager.instance.GetUnlockMapLevel());
			Transform finish = Play.Find("Canvas/MenuList/Btn_finish").transform;
			Assert.True(finish.gameObject.activeSelf);
			Assert.Equal(finish.position, Manager.m_starBlinkSmall.transform.position);
			Assert.Empty(Host.Errors);

			// Three seconds later the map is loaded again, with node 2 shown and clickable and
			// node 3 still unclickable.
			Host.Run(3);
			Assert.Equal("Map", Host.ActiveScene);
			GameObject node = Play.Find("Map/Lv2");
			Assert.True(node.GetComponent<SpriteRenderer>().enabled && node.GetComponent<Collider2D>().enabled);
			Assert.False(Play.Find("Map/Lv3").GetComponent<Collider2D>().enabled);
		}

		// the finish rule: the level's end runs once when the ticks reach its count, and again only after ResetCount
		static int Finished()
		{
			// Counts the log lines that exactly match level 1's finish message.
			return Host.Lines.FindAll(l => l == "[log] ####  lv1 finish  ####").Count;
		}

		static Transform[] Tools()
		{
			// Opens level 1 with no step done and returns the five tools' transforms in step
			// order.
			Upto(1);
			return Array.ConvertAll(new[] { "Tool_foam", "Tool_eyebrow", "Tool_ance", "Tool_mask", "Tool_eyemask" }, n => Play.Find(Bar + n).transform);
		}

		[Fact]
		public void LevelFinishRunsOnceAtTheCountAndNotBefore()
		{
			Transform[] tools = Tools();
			// Each pass adds tools[i] and then tools[0] again. Pass 0 adds tool 0 twice (count 1),
			// pass 1 adds tools 1 and 0 (count 2), and so on to 4, so a repeated tool counts once.
			// Four ticks are below the level's count, so no finish is logged and nothing is saved.
			for (int i = 0; i < 4; i++)
			{
				TickController.Instance.AddTo(tools[i]);
				TickController.Instance.AddTo(tools[0]);
				Manager.CheckLevelFinish();
			}
			Assert.Equal(4, TickController.Instance.count);
			Assert.Equal(0, Finished());
			Assert.False(PlayerPrefs.HasKey("UnlockMapLevel"));

			// The fifth distinct tool reaches the count, and calling CheckLevelFinish twice still
			// logs one finish.
			TickController.Instance.AddTo(tools[4]);
			Manager.CheckLevelFinish();
			Manager.CheckLevelFinish();
			Assert.Equal(1, Finished());
			Assert.Equal(1, PlayerPrefs.GetInt("UnlockMapLevel"));
		}

		[Fact]
		public void ResetCountArmsTheFinishAgain()
		{
			Transform[] tools = Tools();
			foreach (Transform t in tools) TickController.Instance.AddTo(t);
			Manager.CheckLevelFinish();
			// After ResetCount the count is 0, and a check at zero does not finish again.
			// Re-adding all five tools arms the finish for a second log line.
			TickController.Instance.ResetCount();
			Assert.Equal(0, TickController.Instance.count);
			Manager.CheckLevelFinish();
			Assert.Equal(1, Finished());

			foreach (Transform t in tools) TickController.Instance.AddTo(t);
			Manager.CheckLevelFinish();
			Assert.Equal(2, Finished());
		}
	}
}
