/*
 * Covers the tools, each built by ToolRig as a prefab would hold it and driven only through
 * Host.Drag, Host.Tap and Host.Run. Listeners log into lists the values seen at the moment each
 * event fires, so tests can assert order, count and the state at that instant. Positions follow
 * from the rig's 0.01 canvas scale: a tool at canvas (0, -300) sits at world (0, -3), and that is
 * where icons must come back to. A Host.Run(0.5f) after a drag lets the tool's return finish.
 * Sprite tools take a SpriteDrag on a world target in place of the canvas UGUIDrag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using B = Player.Build;
using R = Tests.ToolRig;

namespace Tests
{
	// The tools, each as a prefab holds it, driven only by the host's input.
	public class ToolTests
	{
		[Fact]
		public void DragToolFollowsShowsTipsAndGoesHome()
		{
			R.Start();
			BaseTool tool = null;
			GameObject hint = null, arrow = null;
			R.Build(() =>
			{
				// Canvas (0, -300) is world (0, -3), where the icon is asserted to return after
				// the drag.
				tool = R.Tool<BaseTool>(0, -300);
				tool.tool_used_sprite = Resources.Load<Sprite>("used");
				tool.tool_default_Image.sprite = Resources.Load<Sprite>("tool");
				hint = B.Go("hint", R.canvas);
				tool.draggingTip = hint;
				hint.SetActive(false);
				arrow = B.Go("arrow", R.canvas);
				arrow.AddComponent<ArrowController>();
				arrow.SetActive(false);
				tool.draggingTips = new[] { arrow.transform };
			});
			Image icon = tool.tool_default_Image;
			List<string> seen = new List<string>();
			// On start this records whether the hint and arrow are shown and which sprite the icon
			// has; on end it records the icon's position.
			tool.onToolStart.AddListener(() => seen.Add("start " + hint.activeSelf + " " + arrow.activeSelf + " " + icon.sprite.name));
			tool.onToolEnd.AddListener(() => seen.Add("end " + icon.transform.position));
			List<int> clicks = R.Count(tool.onToolClick);

			// The drag runs from (1, -1) to (2, 1): start shows both tips and the used sprite, and
			// end fires with the icon at the last point, after which both tips are hidden.
			Host.Drag(tool.gameObject, R.At(1, -1, 2, 1));
			Assert.Equal(new[] { "start True True used", "end " + new Vector3(2, 1, 0) }, seen);
			Assert.False(hint.activeSelf || arrow.activeSelf);
			Host.Run(0.5f);
			Assert.Equal(new Vector3(0, -3, 0), icon.transform.position);
			Assert.Equal("tool", icon.sprite.name);
			Assert.True(Play.Heard("Sound/tool_pickup"));
			Assert.Empty(clicks);

			// A tap fires only the click event: seen stays at two entries.
			Host.Tap(tool.gameObject);
			Assert.Single(clicks);
			Assert.Equal(2, seen.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void InAPageViewOnlyASwipeUpPullsTheToolOut()
		{
			R.Start();
			BaseTool tool = null;
			R.Build(() =>
			{
				PageView pages = B.Ui("Pages", R.canvas, 0, -300, 400, 100).AddComponent<PageView>();
				pages.content = (RectTransform)B.Ui("content", pages.transform).transform;
				tool = R.Tool<BaseTool>(0, 0);
				// The tool sits in the page content, so it lies at world (0, -3) with the pages.
				tool.transform.SetParent(pages.content, false);
			});
			List<int> starts = R.Count(tool.onToolStart);
			// A drag to (2, -3) stays level with the tool, so it swipes the pages and doesn't
			// start the tool; the upward drag to (0, -1) does start it.
			Host.Drag(tool.gameObject, R.At(2, -3));
			Host.Run(0.5f);
			Assert.Empty(starts);
			Host.Drag(tool.gameObject, R.At(0, -1));
			Assert.Single(starts);
		}

		[Fact]
		public void HoverTriggerHitsLiveCollidersOncePerDrag()
		{
			R.Start();
			CollisionTriggerTool tool = null;
			BoxCollider2D pimple = null;
			BaseTip tip = null;
			R.Build(() =>
			{
				tool = R.Tool<CollisionTriggerTool>(0, -300);
				tool.sendHoverEvtOnce = true;
				// Colliders are taken from the container's children, and they stay disabled while
				// no drag is under way.
				tool.collidersContainer = B.Go("pimples").transform;
				R.Target("a", tool.collidersContainer, -2, 1);
				pimple = R.Target("b", tool.collidersContainer, 2, 1);
				tip = B.Go("tip", pimple.transform).AddComponent<BaseTip>();
			});
			List<string> hits = new List<string>();
			tool.onHoverCollisionsEvt.AddListener(() => hits.Add(tool.currentCollider.name + " " + pimple.enabled));

			Assert.False(pimple.enabled);
			// All three points fall inside b, yet with sendHoverEvtOnce only one hover fires. b is
			// enabled while the event runs and its tip is marked finish; a is never touched.
			Host.Drag(tool.gameObject, R.At(2, 1, 2, 1.2f, 2, 0.9f));
			Assert.Equal(new[] { "b True" }, hits);
			Assert.True(tip.finish);
			Assert.False(pimple.enabled);
			Host.Run(0.5f);
			// A new drag counts afresh, so b is hit again.
			Host.Drag(tool.gameObject, R.At(2, 1));
			Assert.Equal(2, hits.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FoamAppearsAtPointsAndRinseTakesItAway()
		{
			R.Start();
			Host.RegisterPrefab("Foam", () => B.Sprite("Foam", null).gameObject);
			FoamTool foam = null;
			FoamCleanTool rinse = null;
			Transform face = null;
			R.Build(() =>
			{
				face = B.Go("face", null, 0, 1).transform;
				foam = R.Tool<FoamTool>(0, -300);
				foam.checkData = R.Row(-1, 1, 0, 0.5f, 40);
				foam.foamPrefab = Resources.Load<Transform>("Foam");
				foam.foamAddContainer = face;
				foam.onAddComplete = new UnityEvent();
				foam.onAddProgress = new UnityEvent();
				rinse = R.Tool<FoamCleanTool>(300, -300);
				// The rinse reaches foam within 0.4 world units of the finger.
				rinse.GetComponent<UGUIDrag>().triggerRadius = 0.4f;
				rinse.foamTools = new[] { foam };
				rinse.onCleanComplete = new UnityEvent();
				rinse.onCleanProgress = new UnityEvent();
			});
			List<float> added = new List<float>(), rinsed = new List<float>();
			foam.onAddProgress.AddListener(() => added.Add(foam.toolProgress));
			rinse.onCleanProgress.AddListener(() =>
			{
				float p = (float)System.Math.Round(rinse.toolProgress, 2);
				// Rounded to two places, and repeated values are dropped, since progress is
				// reported on each frame of the drag.
				if (rinsed.Count == 0 || rinsed[rinsed.Count - 1] != p) rinsed.Add(p);
			});
			List<int> foamed = R.Count(foam.onAddComplete), clean = R.Count(rinse.onCleanComplete);

			Host.Drag(foam.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Run(0.5f);
			// Each of the five points adds one foam under face, so progress rises in fifths and
			// completion fires once, at 1.
			Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.8f, 1f }, added);
			Assert.Single(foamed);
			Assert.Equal(5, face.childCount);

			Host.Drag(rinse.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Run(0.5f);
			// Rinsing reports 0 first, then a fifth for each foam taken away, until face is empty.
			Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f }, rinsed);
			Assert.Single(clean);
			Assert.Equal(0, face.childCount);

			// after a reset, part of the foam is rinsed before the rest is put on: each counts afresh
			foam.ResetStatus();
			rinsed.Clear();
			Host.Drag(foam.gameObject, R.At(-1.5f, 1, 0, 1));
			Host.Drag(rinse.gameObject, R.At(-1.5f, 1, -0.75f, 1));
			Host.Drag(foam.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Drag(rinse.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Run(0.5f);
			// The half drag lays three foams (x -1 to 0); the rinse to -0.75 with radius 0.4 takes
			// two of them: 1/3 = 0.33, then 2/3 = 0.67. After the foam is completed, the full
			// rinse starts over at 0 and climbs in fifths.
			Assert.Equal(new[] { 0f, 0.33f, 0.67f, 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f }, rinsed);
			Assert.Equal(2, foamed.Count);
			Assert.Equal(2, clean.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PaintWithPenOrFingerThenWipe()
		{
			R.Start();
			ScribbleTool pen = null, oil = null;
			ScribbleCleanTool wipe = null;
			PaintCompleteChecker check = null, oilCheck = null;
			R.Build(() =>
			{
				// Both painters have isAutoInit off, so each one draws only once a tool inits it.
				check = R.Painter("mask", 0, 1, R.Row(-1, 1, 0, 0.5f, 40));
				oilCheck = R.Painter("oil", 0, -1, R.Row(-1, 1, 0, 0.5f, 40));
				pen = R.Tool<ScribbleTool>(-300, -300);
				pen.scribbleMode = ScribbleTool.ScribbleMode.DragPen;
				wipe = R.Tool<ScribbleCleanTool>(0, -300);
				oil = R.Tool<ScribbleTool>(300, -300);
				oil.hand = B.Image("hand", R.canvas);
				foreach (ScribbleTool t in new[] { pen, oil })
				{
					t.OnCheckComplete = new UnityEvent();
					t.OnCheckProgress = new UnityEvent();
				}
				pen.painterCanvas = check.GetComponent<RenderTexturePainter>();
				pen.check = check;
				oil.painterCanvas = oilCheck.GetComponent<RenderTexturePainter>();
				oil.check = oilCheck;
				wipe.painterCanvas = new[] { pen.painterCanvas };
				wipe.check = check;
				wipe.OnCheckComplete = new UnityEvent();
				wipe.OnCheckProgress = new UnityEvent();
			});
			List<float> painted = new List<float>();
			pen.OnCheckProgress.AddListener(() => painted.Add(check.Progress));
			// Resetting the check when the pen ends is why progress is back at 0 after the return.
			pen.onToolEnd.AddListener(check.Reset);
			List<int> penDone = R.Count(pen.OnCheckComplete), wiped = R.Count(wipe.OnCheckComplete), oilDone = R.Count(oil.OnCheckComplete);
			bool erasing = false;
			wipe.OnCheckProgress.AddListener(() => erasing = pen.painterCanvas.isErase);

			// The pen inits its painter on the drag, reaches 1 on the last reported progress and
			// completes once.
			Host.Drag(pen.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Assert.True(pen.painterCanvas.isInited);
			Assert.Equal(1f, painted[painted.Count - 1]);
			Assert.Single(penDone);
			Host.Run(0.5f);
			Assert.Equal(0f, check.Progress);

			// The wipe drives the pen's painter in erase mode during its progress and completes
			// once.
			Host.Drag(wipe.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Assert.True(erasing);
			Assert.Single(wiped);

			// A tap selects the oil tool, which has no DragPen mode, as the current tool and shows
			// its hand; the drag then goes on the painter itself, and the hand follows to the last
			// point, (1.5, -1).
			Host.Tap(oil.gameObject);
			Assert.Same(oil, BaseTool.currentTool);
			Assert.True(oil.hand.gameObject.activeSelf);
			Host.Drag(oil.painterCanvas.gameObject, R.At(-1.5f, -1, 1.5f, -1));
			Assert.Equal(new Vector3(1.5f, -1, 0), oil.hand.transform.position);
			Assert.Single(oilDone);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DropSpriteOnPlate()
		{
			R.Start();
			SpriteCollisionTriggerTool mask = null;
			BoxCollider2D plate = null;
			R.Build(() =>
			{
				plate = R.Target("plate", null, 2, 0, 2);
				BoxCollider2D box = R.Target("eyemask", null, -2, -2);
				// SpriteDrag makes the world sprite draggable; the plate's collider stays off
				// except during a drag.
				box.gameObject.AddComponent<SpriteDrag>();
				mask = box.gameObject.AddComponent<SpriteCollisionTriggerTool>();
				mask.cols = new Collider2D[] { plate };
				mask.usedSprite = Resources.Load<Sprite>("used");
				mask.shadow = B.Go("shadow");
			});
			SpriteRenderer sr = mask.GetComponent<SpriteRenderer>();
			List<string> hovers = new List<string>();
			mask.onHover.AddListener(() => hovers.Add(mask.hoverCollider2D.name + " " + sr.sprite.name + " " + mask.shadow.activeSelf));

			Assert.False(plate.enabled);
			Host.Drag(mask.gameObject, R.At(0, -1, 2, 0));
			// On the hover over the plate the mask already shows the used sprite and its shadow is
			// hidden.
			Assert.Equal("plate used False", hovers[0]);
			Assert.False(plate.enabled);
			Host.Run(0.5f);
			// After the return the mask is back at (-2, -2) with its own sprite, and its shadow
			// shows again.
			Assert.Equal(new Vector3(-2, -2, 0), mask.transform.position);
			Assert.Equal("eyemask", sr.sprite.name);
			Assert.True(mask.shadow.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HoverFadesTheDirtAndAttachesTheStone()
		{
			R.Start();
			CollisionTriggerTool brush = null, stone = null;
			BoxCollider2D spot = null;
			R.Build(() =>
			{
				brush = R.Tool<CollisionTriggerTool>(-300, -300);
				brush.colliders = new Collider2D[] { R.Target("dirt", null, -2, 1) };
				stone = R.Tool<CollisionTriggerTool>(300, -300);
				spot = R.Target("spot", null, 2, 1);
				spot.GetComponent<SpriteRenderer>().enabled = false;
				stone.colliders = new Collider2D[] { spot };
			});
			SpriteRenderer dirt = brush.colliders[0].GetComponent<SpriteRenderer>();
			// ToolHoverFade is a plain object hooked to the hover event; it reports progress and
			// calls its finish action when done.
			ToolHoverFade fade = new ToolHoverFade();
			fade.m_target = dirt;
			fade.m_keepTime = 0.5f;
			fade.m_finishProgress = 0.2f;
			List<float> shown = new List<float>();
			fade.m_progressUpdateAction = p => shown.Add(p);
			int finished = 0;
			fade.m_progressFinishAction = () => finished++;
			brush.onHoverCollisionsEvt.AddListener(fade.OnHover);
			List<string> steps = new List<string>();
			stone.onHoverCollisionsEvt.AddListener(() =>
			{
				ToolHoverAttachHelper attacher = new ToolHoverAttachHelper();
				// A new attacher is made on each hover, and its finish callback records whether
				// the dragger is back on.
				attacher.AttachGameObject(stone, stone.currentCollider.gameObject, true);
				attacher.SetFinishCallBack(() => steps.Add("back " + stone.drager.enabled));
			});

			// Forty held frames fade the dirt to alpha 0, the last progress reported is 1, and the
			// finish action runs once.
			Host.Drag(brush.gameObject, R.Hold(new Vector3(-2, 1, 0), 40));
			Assert.Equal(0f, dirt.color.a, 3);
			Assert.Equal(1f, shown[shown.Count - 1]);
			Assert.Equal(1, finished);

			Image icon = stone.tool_default_Image;
			SpriteRenderer spotSprite = spot.GetComponent<SpriteRenderer>();
			// When the tween starts, the icon is at the spot, the spot's sprite is on and the icon
			// is hidden.
			stone.drager.OnTweenStartAction += d => steps.Add("on " + icon.transform.position + " " + spotSprite.enabled + " " + icon.enabled);
			Host.Drag(stone.gameObject, R.At(2, 1));
			Assert.False(stone.drager.enabled);
			Host.Run(1.2f);
			Assert.Equal(new[] { "on " + new Vector3(2, 1, 0) + " True False", "back True" }, steps);
			// After 1.2 seconds the icon is back at canvas (300, -300), that is world (3, -3),
			// shown again, and the used spot has left the colliders list.
			Assert.Equal(new Vector3(3, -3, 0), icon.transform.position);
			Assert.True(icon.enabled);
			Assert.Empty(stone.colliders);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FingerTipMovesAndDotLinesBlinkWhileDragging()
		{
			R.Start();
			FingerMoveTipController finger = null;
			BaseTool tool = null;
			ToolDotLineTip line = null, done = null;
			R.Build(() =>
			{
				finger = B.Go("bowlTip").AddComponent<FingerMoveTipController>();
				finger.m_fingerTip = B.Sprite("finger", finger.transform, -2, 0).transform;
				finger.m_endPosTF = B.Go("end", null, 2, 0).transform;
				tool = R.Tool<BaseTool>(0, -300);
				ToolDotLineTipHelper helper = tool.gameObject.AddComponent<ToolDotLineTipHelper>();
				line = B.Sprite("line", null, 0, 1).gameObject.AddComponent<ToolDotLineTip>();
				line.m_speed = 4;
				done = B.Sprite("done", null, 1, 1).gameObject.AddComponent<ToolDotLineTip>();
				done.finish = true;
				done.gameObject.SetActive(false);
				helper.m_tips = new BaseTip[] { line, done };
			});
			Transform tip = finger.m_fingerTip;
			// The controller's object is inactive after the build and is activated here before
			// Show.
			Assert.False(finger.gameObject.activeSelf);
			finger.gameObject.SetActive(true);
			finger.Show(2);
			Host.Run(0.3f);
			// The tip stays at the start for 0.3 seconds, is between the ends at one second and,
			// by 3.1 seconds, rests at (2, 0) and is hidden.
			Assert.Equal(new Vector3(-2, 0, 0), tip.position);
			Host.Run(0.7f);
			Assert.InRange(tip.position.x, -1.9f, 1.9f);
			Host.Run(2.1f);
			Assert.Equal(new Vector3(2, 0, 0), tip.position);
			Assert.False(tip.gameObject.activeSelf);

			SpriteRenderer sr = line.GetComponent<SpriteRenderer>();
			// The dot line is invisible before the drag; while the tool is held its alpha reaches
			// 1 and later drops to 0 again, and 0.6 seconds after the drag both lines are
			// inactive.
			Assert.Equal(0f, sr.color.a);
			List<float> alpha = new List<float>();
			tool.drager.OnDragAction += (d, e) => alpha.Add(sr.color.a);
			Host.Drag(tool.gameObject, R.Hold(new Vector3(0, -2, 0), 60));
			Assert.Contains(1f, alpha);
			Assert.Contains(0f, alpha.GetRange(alpha.IndexOf(1f), alpha.Count - alpha.IndexOf(1f)));
			Host.Run(0.6f);
			Assert.False(line.gameObject.activeSelf || done.gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		// the tools no level places, each placed as a prefab would hold it
		[Fact]
		public void UnplacedEraserAndMakeupPaint()
		{
			R.Start();
			EarserTool eraser = null;
			MakeupTool makeup = null;
			RenderTexturePainter skin = null, lip = null;
			R.Build(() =>
			{
				skin = B.Go("skin", null, 0, 1).AddComponent<RenderTexturePainter>();
				lip = B.Go("lip", null, 0, -1).AddComponent<RenderTexturePainter>();
				// Lip is left uninited, so the eraser drag must not init it.
				lip.isAutoInit = false;
				eraser = R.Tool<EarserTool>(-300, -300);
				eraser.painterCanvas = new[] { skin, lip };
				makeup = R.Tool<MakeupTool>(300, -300);
				makeup.painterCanvas = lip;
				makeup.sourceTex = Resources.Load<Texture2D>("lip");
				makeup.penTex = Resources.Load<Texture2D>("pen");
				makeup.penScale = 2;
			});
			List<int> erased = R.Count(eraser.onToolEnd);
			Host.Drag(eraser.gameObject, R.At(-1, 1, 1, 1));
			Assert.NotEmpty(erased);
			Assert.False(lip.isInited);

			List<string> seen = new List<string>();
			// While the makeup drags, lip is in erase mode with the pen texture at brush scale 1.8
			// and a temp paint canvas exists; afterwards erase is off and the temp canvas is gone.
			makeup.drager.OnDragAction += (d, e) => seen.Add(lip.isErase + " " + lip.penTex.name + " " + lip.brushScale + " " + (Host.Find("temp paint canvas") != null));
			Host.Drag(makeup.gameObject, R.At(-1, -1, 1, -1));
			Assert.True(lip.isInited);
			Assert.Equal("True pen 1.8 True", seen[0]);
			Assert.False(lip.isErase);
			Assert.Null(Host.Find("temp paint canvas"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void UnplacedSpriteToolsDragFoamRinseAndScribble()
		{
			R.Start();
			Host.RegisterPrefab("Foam", () => B.Sprite("Foam", null).gameObject);
			SpriteDragTool comb = null;
			SpriteFoamTool sponge = null;
			SpriteFoamCleanTool shower = null;
			SpriteScribbleTool brush = null;
			Transform body = null;
			R.Build(() =>
			{
				comb = Sprite<SpriteDragTool>("comb", 3, 2);
				BoxCollider2D zone = R.Target("zone", null, 3, 2, 2);
				// A size-2 zone centred at x 3 spans x 2 to 4, so every move of the comb toward x
				// 0 stays at x 2 or beyond.
				zone.transform.position = new Vector3(3, 2, 1);
				comb.dragZone = zone;
				body = B.Go("body", null, 0, 1).transform;
				sponge = Sprite<SpriteFoamTool>("sponge", -3, -2);
				sponge.checkData = R.Row(-1, 1, 0, 0.5f, 40);
				sponge.foamPrefab = Resources.Load<Transform>("Foam");
				sponge.foamAddContainer = body;
				shower = Sprite<SpriteFoamCleanTool>("shower", 3, -2);
				shower.foamTool = sponge;
				shower.triggerRadius = 0.4f;
				shower.maxY = 5;
				brush = Sprite<SpriteScribbleTool>("brush", 0, -3);
				brush.painters = new[] { R.Painter("skin", 0, -1, R.Row(-1, 1, 0, 0.5f, 40)).GetComponent<RenderTexturePainter>() };
			});
			List<Vector3> combAt = new List<Vector3>();
			comb.onDragMove.AddListener(() => combAt.Add(comb.transform.position));
			List<string> done = new List<string>();
			sponge.onComplete = () => done.Add("foamed " + body.childCount);
			shower.onComplete = () => done.Add("rinsed");
			brush.onComplete = () => done.Add("scribbled");

			Host.Drag(comb.gameObject, R.At(0, 2));
			Assert.NotEmpty(combAt);
			Assert.True(combAt.TrueForAll(p => p.x >= 2));
			Host.Drag(sponge.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Run(0.5f);
			Host.Drag(shower.gameObject, R.At(-1.5f, 1, 1.5f, 1));
			Host.Run(0.5f);
			Host.Drag(brush.gameObject, R.At(-1.5f, -1, 1.5f, -1));
			// Completions come in drag order: five foams for five points, then the rinse that
			// empties body, then the scribble.
			Assert.Equal(new[] { "foamed 5", "rinsed", "scribbled" }, done);
			Assert.Equal(0, body.childCount);
			// The shower's box collider, added by Target, is gone by the end.
			Assert.Null(shower.GetComponent<Collider2D>());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void UnplacedHoverCountdownAnimHelperAndSpineFade()
		{
			R.Start();
			// The anim helper puts up a BlockLayer2 blocker while it animates, so its prefab must
			// be registered.
			Host.RegisterPrefab("BlockLayer2", Player.Prefabs.BlockLayer2Prefab.Build);
			CollisionTriggerTool tool = null;
			SpineFade fade = null;
			R.Build(() =>
			{
				tool = R.Tool<CollisionTriggerTool>(0, -300);
				tool.colliders = new Collider2D[] { R.Target("dirt", null, 0, 1) };
				fade = B.Go("unicorn").AddComponent<Spine.Unity.SkeletonAnimation>().gameObject.AddComponent<SpineFade>();
				fade.keepTime = 0.5f;
			});
			ToolHover hover = new ToolHover();
			hover.m_keepTime = 0.5f;
			hover.m_finishProgress = 0.2f;
			List<string> seen = new List<string>();
			ToolHoverAnimHelper anim = new ToolHoverAnimHelper();
			hover.m_progressFinishAction = () =>
			{
				fade.hide();
				anim.AnimGameObject(tool, tool.currentCollider.gameObject, () => seen.Add("blocked " + (Host.Find("BlockLayer2") != null)));
				anim.FinishAnim(tool);
			};
			tool.onHoverCollisionsEvt.AddListener(hover.OnHover);

			// The finish action runs once, with the blocker up, and empties the tool's colliders;
			// progress ends between 0.1 and 0.2.
			Host.Drag(tool.gameObject, R.Hold(new Vector3(0, 1, 0), 40));
			Assert.InRange(hover.m_progress, 0.1f, 0.2f);
			Assert.Equal(new[] { "blocked True" }, seen);
			Assert.Empty(tool.colliders);
			// After 0.6 seconds the dragger is back on, the blocker is gone, the icon is home at
			// (0, -3) and the skeleton has faded to alpha 0.
			Host.Run(0.6f);
			Assert.True(tool.drager.enabled);
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.Equal(new Vector3(0, -3, 0), tool.tool_default_Image.transform.position);
			Assert.Equal(0f, fade.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.a);
			Assert.Empty(Host.Errors);
		}

		static T Sprite<T>(string name, float x, float y) where T : Component
		{
			// A world sprite with a box collider and a SpriteDrag, then the tool itself, the way
			// the unplaced sprite tools are held.
			GameObject go = R.Target(name, null, x, y).gameObject;
			go.AddComponent<SpriteDrag>();
			return go.AddComponent<T>();
		}
	}
}
