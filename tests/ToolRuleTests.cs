/*
 * Checks the rules the tools rest on, using tools built by ToolRig with no scene: R.Start resets
 * the host and prefs, R.Build constructs the objects as a prefab loads and then runs the Start
 * frame, and R.Count records the frame of each event call so a test can assert how many calls
 * there were. Drags are world points sent through Host.Drag, and each test ends with no host
 * errors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using B = Player.Build;
using R = Tests.ToolRig;

namespace Tests
{
	// The rules the tools rest on: when completion fires, which hovers count, what a lock lets through.
	public class ToolRuleTests
	{
		[Fact]
		public void CompleteFiresOnceAndNotBeforeTheRate()
		{
			R.Start();
			Host.RegisterPrefab("Foam", () => B.Sprite("Foam", null).gameObject);
			FoamTool foam = null;
			ScribbleTool pen = null;
			R.Build(() =>
			{
				foam = R.Tool<FoamTool>(-300, -300);
				// Row(-1, 1, 0, 0.5, 40) gives five points, at x = -1, -0.5, 0, 0.5 and 1.
				foam.checkData = R.Row(-1, 1, 0, 0.5f, 40);
				foam.foamPrefab = Resources.Load<Transform>("Foam");
				foam.foamAddContainer = B.Go("face", null, 0, 1).transform;
				foam.onAddComplete = new UnityEvent();
				foam.onAddProgress = new UnityEvent();
				foam.addFoamCompleteRate = 0.8f;
				pen = R.Tool<ScribbleTool>(300, -300);
				pen.scribbleMode = ScribbleTool.ScribbleMode.DragPen;
				// This row gives ten check points, from -0.9 to 0.9 in steps of 0.2.
				pen.check = R.Painter("skin", 0, -1, R.Row(-0.9f, 0.9f, 0, 0.2f, 10));
				pen.painterCanvas = pen.check.GetComponent<RenderTexturePainter>();
				pen.OnCheckComplete = new UnityEvent();
				pen.OnCheckProgress = new UnityEvent();
			});
			List<int> foamed = R.Count(foam.onAddComplete), painted = R.Count(pen.OnCheckComplete);

			Host.Drag(foam.gameObject, R.At(-1.2f, 1, -0.1f, 1));
			// The first drag covers three of the five points: 3/5 = 0.6, below the 0.8 rate, so no
			// completion yet; the drag back covers the rest, and completion fires once, at 1.
			Assert.Equal(0.6f, foam.toolProgress, 3);
			Assert.Empty(foamed);
			Host.Drag(foam.gameObject, R.At(1.2f, 1, -1.2f, 1));
			Assert.Single(foamed);
			Assert.Equal(1f, foam.toolProgress);

			// A drag ending at x 0.62 doesn't complete the painting; two full passes then give a
			// single completion, so the repeat doesn't fire it again.
			Host.Drag(pen.gameObject, R.At(-1, -1, 0.62f, -1));
			Assert.Empty(painted);
			Host.Drag(pen.gameObject, R.At(-1, -1, 1, -1));
			Host.Drag(pen.gameObject, R.At(-1, -1, 1, -1));
			Assert.Single(painted);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HoverRepeatsEachFrameOnlyOnListedColliders()
		{
			R.Start();
			CollisionTriggerTool tool = null;
			R.Build(() =>
			{
				tool = R.Tool<CollisionTriggerTool>(0, -300);
				tool.colliders = new Collider2D[] { R.Target("brow", null, 2, 1) };
				R.Target("nose", null, -2, 1);
			});
			List<int> hovers = R.Count(tool.onHoverCollisionsEvt);

			// Nose isn't in the tool's list, so resting on it for 10 frames gives no hover.
			Host.Drag(tool.gameObject, R.Hold(new Vector3(-2, 1, 0), 10));
			Assert.Empty(hovers);
			Host.Run(0.5f);
			Host.Drag(tool.gameObject, R.Hold(new Vector3(2, 1, 0), 10));
			// Ten frames held on the listed brow give at least one hover per frame, and the
			// collider is off again after the drag.
			Assert.True(hovers.Count >= 10);
			Assert.False(tool.colliders[0].enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void VideoLockedToolOpensOnlyWithAFreshUnlock()
		{
			R.Start();
			// The prefs key is tool_ followed by the tool's name: old gets a stamp 25 hours back,
			// fresh gets one from now.
			PlayerPrefs.SetString("tool_old", (System.DateTime.Now.Ticks - System.TimeSpan.FromHours(25).Ticks).ToString());
			PlayerPrefs.SetString("tool_fresh", System.DateTime.Now.Ticks.ToString());
			BaseTool locked = null, old = null, fresh = null;
			R.Build(() =>
			{
				locked = Locked("locked", -300);
				old = Locked("old", 0);
				fresh = Locked("fresh", 300);
			});
			List<int> starts = R.Count(locked.onToolStart);

			Host.Drag(locked.gameObject, R.At(-3, 0));
			Host.Tap(locked.gameObject);
			Host.Run(0.5f);
			// Neither a drag nor a tap starts the locked tool, and its dragger stays off; the
			// 25-hour-old stamp still leaves a lock, and only the fresh one clears it.
			Assert.Empty(starts);
			Assert.NotNull(locked.lockImg);
			Assert.False(locked.drager.enabled);
			Assert.NotNull(old.lockImg);
			Assert.Null(fresh.lockImg);
			Assert.True(fresh.drager.enabled);
			Assert.Empty(Host.Errors);
		}

		static BaseTool Locked(string name, float x)
		{
			// A video-locked BaseTool with an ad sprite; its name is matched by the tool_ keys set
			// in the test.
			BaseTool tool = R.Tool<BaseTool>(x, -300);
			tool.name = name;
			tool.lockType = BaseTool.LockType.Video;
			tool.adUnlockSprite = Resources.Load<Sprite>("lock");
			return tool;
		}
	}
}
