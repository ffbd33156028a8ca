/*
 * Plays level 5 through both halves of its scene: the hand under Hand-prefixed paths, then the
 * foot, which reuses the same tool names under Foot-prefixed paths. Small helpers turn a part
 * prefix and a tool name into scene paths for drags and taps, and they count the audio lines in
 * the host's log to tell how often a clip played. Fades are checked by sprite alpha, ticks by an
 * active FinishTick child, and the nail popups by the textures, sprites and mask materials they
 * leave on each nail once closed. Hand replays every hand step and Next, so the foot test begins
 * on the foot and ends the level on the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Level 5, the Milan nail salon, from its scene: the hand's five steps, Next to the foot, the foot's to the end.
	public class Lv5Tests
	{
		/// <summary>
		/// Shorthands for a scene lookup by path and for a component on the object found.
		/// </summary>
		static GameObject F(string path) { return Play.Find(path); }

		static T C<T>(string path) where T : Component { return F(path).GetComponent<T>(); }

		static void Open()
		{
			Play.Start("Lv5");
			Host.Run(4);
		}

		/// <summary>
		/// part is Hand or Foot: tools sit under partUI/ToolSideBar and rubbed areas under
		/// partView/model, so one helper serves both halves.
		/// </summary>
		static void Rub(string part, string tool, string area)
		{
			Host.DragOver(F(part + "UI/ToolSideBar/" + tool), F(part + "View/model/" + area));
		}

		/// <summary>
		/// Rubs nails 1 to 5 back to back with no time between them, then runs 1 s so the tick that
		/// follows the fifth can land.
		/// </summary>
		static void RubFive(string part, string tool, string nails)
		{
			for (int i = 1; i <= 5; i++) Rub(part, tool, nails + "/" + i);
			Host.Run(1);
		}

		/// <summary>
		/// The FinishTick child must exist and also be active itself.
		/// </summary>
		static bool Ticked(string part, string tool)
		{
			Transform tick = F(part + "UI/ToolSideBar/" + tool).transform.Find("FinishTick");
			return tick != null && tick.gameObject.activeSelf;
		}

		/// <summary>
		/// With no styles given it only opens the tip icons. Otherwise each style is tapped in
		/// turn, and 0.5 s lets the last one show.
		/// </summary>
		static void Tips(string part, string icons, params int[] styles)
		{
			Play.Tap(part + "UI/ToolSideBar/Tool_zhijiajian");
			Host.Run(1);
			foreach (int s in styles) Play.Tap(part + "UI/SideBar2nd/" + icons + "/" + s);
			Host.Run(0.5f);
		}

		// the polish dragged onto a nail (from below the model, over no other nail), and its popup open
		static void Polish(string part, int nail)
		{
			// The 4 s run after the drag covers the popup's opening.
			Host.Drag(F(part + "UI/ToolSideBar/Tool_zhijiayou"), new[] { new Vector3(0, -3, 0), F(part + "View/model/nails/" + nail).transform.position });
			Host.Run(4);
		}

		static void Tap(string popup, string path)
		{
			Play.Tap(popup + "/container/" + path);
		}

		/// <summary>
		/// Opens the given bench, waits 1.5 s for its icon bar, then taps one icon under the named
		/// bar in the shared content.
		/// </summary>
		static void Icon(string popup, int bench, string bar, int icon)
		{
			Tap(popup, "SideBar/Bench" + bench);
			Host.Run(1.5f);
			Tap(popup, "SideBar2nd/content/" + bar + "/" + icon);
		}

		/// <summary>
		/// Drags the popup's model image across paintBg; each drag that paints is heard as one
		/// Project/pen clip.
		/// </summary>
		static void Paint(string popup)
		{
			Host.DragOver(F(popup + "/container/model"), F(popup + "/container/nail/paintBg"));
		}

		/// <summary>
		/// Matches log lines that begin with "[audio] " and the clip, so a prefix such as VO/39-
		/// counts whatever follows it.
		/// </summary>
		static int Count(string clip)
		{
			return Host.Lines.Count(l => l.StartsWith("[audio] " + clip));
		}

		// the hand's five steps, quickly, then Next
		static void Hand()
		{
			// Style 1 on Bench1 and then ApplyAllBtn polishes all five nails at once. That is the
			// hand's fifth tick, which shows Next.
			Open();
			RubFive("Hand", "Tool_dirtyZhijia", "dirty");
			Rub("Hand", "Tool_zhouwen", "wrinkles");
			// The wrinkle step fills its own bar with BlockLayer2 up, and it ticks within these 6
			// s.
			Host.Run(6);
			RubFive("Hand", "Tool_posunZhijia", "posun");
			Tips("Hand", "Lv5NailIcons", 1);
			Play.Tap("HandUI/SideBar2nd/Close");
			Polish("Hand", 1);
			Tap("Lv5HandNailPopup", "SideBar/Bench1");
			Tap("Lv5HandNailPopup", "ApplyAllBtn");
			Host.Run(3);
			Play.Tap("HandUI/NextBtn");
			Host.Run(4);
		}

		[Fact]
		public void DirtyNailsFadeOneByOneWithTheBarAStarEachAndTickOnceHome()
		{
			Open();
			Rub("Hand", "Tool_dirtyZhijia", "dirty/1");
			SpriteRenderer[] dirt = F("HandView/model/dirty").GetComponentsInChildren<SpriteRenderer>();
			// One rub takes nail 1's dirt below alpha 0.2 straight away.
			Assert.True(dirt[0].color.a < 0.2f);
			// The bar shows the mean cleanness over five nails, each adding 1 minus its alpha. For
			// example, nail 1 at alpha 0 and the rest at 1 gives 1 / 5 = 0.2.
			float sum = dirt.Sum(d => 1 - d.color.a);
			Assert.Equal(sum / 5, C<ProgressBar>("Canvas/HandUI/ProgressBar").progress, 3);
			ParticleSystem star = C<ParticleSystem>("Lv5Manager/starBlinkSmall");
			Assert.True(star.isPlaying);
			// The small star moves to the nail just cleaned.
			Assert.Equal(dirt[0].transform.position, star.transform.position);
			Assert.True(Play.Heard("VO/36-") && Play.Heard("Sound/tool_complete"));
			// The tool ticks only when all five are clean, and only after 1 s; the drag is then
			// off and the bar hidden.
			Assert.False(Ticked("Hand", "Tool_dirtyZhijia"));

			for (int i = 2; i <= 5; i++) Rub("Hand", "Tool_dirtyZhijia", "dirty/" + i);
			Assert.All(dirt, d => Assert.True(d.color.a < 0.2f));
			Assert.True(C<ParticleSystem>("Lv5Manager/fullParticle").isPlaying);
			Host.Run(1);
			Assert.True(Ticked("Hand", "Tool_dirtyZhijia"));
			Assert.False(C<UGUIDrag>("HandUI/ToolSideBar/Tool_dirtyZhijia").enabled);
			Assert.False(F("Canvas/HandUI/ProgressBar").activeSelf);
			Assert.Equal(1, TickController.Instance.count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WrinkleCreamFadesInThenWrinklesAndCreamFadeOutAsTheBarFillsItself()
		{
			Open();
			SpriteRenderer cream = C<SpriteRenderer>("HandView/model/wrinkles/Quzhoushui");
			SpriteRenderer wrinkles = C<SpriteRenderer>("HandView/model/wrinkles/Zhouwen");
			// The cream starts invisible. The rub fades it in, then cream and wrinkles fade out
			// together while the bar fills by itself.
			Assert.Equal(0, cream.color.a);
			Rub("Hand", "Tool_zhouwen", "wrinkles");
			Assert.True(Play.Heard("VO/37-"));
			Assert.True(C<ParticleSystem>("Lv5Manager/fullParticle").isPlaying);
			Assert.NotNull(Host.Find("BlockLayer2"));
			Host.Run(1);
			ProgressBar bar = C<ProgressBar>("Canvas/HandUI/ProgressBar");
			Assert.True(bar.gameObject.activeSelf);
			Assert.InRange(bar.progress, 0.1f, 0.9f);
			Assert.InRange(wrinkles.color.a, 0.1f, 0.9f);
			// At 1 s both alphas match to one decimal and sit between 0.1 and 0.9.
			Assert.Equal(wrinkles.color.a, cream.color.a, 1);
			Assert.False(Ticked("Hand", "Tool_zhouwen"));
			Host.Run(5);
			// By 6 s both are gone, the bar is hidden, the block is removed and the tool is
			// ticked.
			Assert.Equal(0, wrinkles.color.a, 3);
			Assert.Equal(0, cream.color.a, 3);
			Assert.False(bar.gameObject.activeSelf);
			Assert.Null(Host.Find("BlockLayer2"));
			Assert.True(Ticked("Hand", "Tool_zhouwen"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BrokenNailsAreRepairedOneByOneAndTickOnceHome()
		{
			Open();
			RubFive("Hand", "Tool_posunZhijia", "posun");
			Assert.All(F("HandView/model/posun").GetComponentsInChildren<SpriteRenderer>(), d => Assert.True(d.color.a < 0.2f));
			Assert.True(Play.Heard("VO/38-"));
			// tool_complete plays once per repaired nail, five times in all, and the dirt tool
			// stays unticked.
			Assert.Equal(5, Count("Sound/tool_complete"));
			Assert.True(Ticked("Hand", "Tool_posunZhijia"));
			Assert.False(Ticked("Hand", "Tool_dirtyZhijia"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TipStyleShowsItsTipAndCoverStyleZeroHidesTheTipAndClosingTicks()
		{
			Open();
			// Opening the tips and closing without a style does not tick.
			Tips("Hand", "Lv5NailIcons");
			Assert.True(Play.Heard("VO/39-"));
			Assert.True(F("Canvas/HandUI/SideBar2nd/Lv5NailIcons").activeInHierarchy);
			Play.Tap("HandUI/SideBar2nd/Close");
			Host.Run(1);
			Assert.False(Ticked("Hand", "Tool_zhijiajian"));

			// Style 3 shows fingernail_3 as the tip with cover 3. Style 0 then hides the tip, and
			// closing still ticks.
			Tips("Hand", "Lv5NailIcons", 3);
			SpriteRenderer tip = C<SpriteRenderer>("HandView/model/zhijiajian");
			Assert.True(tip.enabled);
			Assert.Equal("Lv5/zhijiajian/fingernail_3.png", tip.sprite.texture.name);
			Assert.Equal("Lv5/hand/cover/3.png", C<SpriteRenderer>("HandView/model/cover").sprite.texture.name);
			Assert.Equal("UI/ok", C<UnityEngine.UI.Image>("HandUI/SideBar2nd/Close").sprite.name);
			Tips("Hand", "Lv5NailIcons", 0);
			Assert.False(tip.enabled);
			Play.Tap("HandUI/SideBar2nd/Close");
			Host.Run(1);
			Assert.True(Ticked("Hand", "Tool_zhijiajian"));
			Assert.False(C<UITouchScale>("HandUI/ToolSideBar/Tool_zhijiajian").enabled);
			// The voice line plays once, though the tool was opened twice.
			Assert.Equal(1, Count("VO/39-"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PolishPopupPaintsStampsAndDecoratesItsNailOnCloseAndTicksWhenAllFiveAre()
		{
			Open();
			Polish("Hand", 2);
			Lv5HandNailPopupController popup = C<Lv5HandNailPopupController>("Lv5HandNailPopup");
			const string p = "Lv5HandNailPopup";
			Assert.True(Play.Heard("VO/40-"));
			// Nail 2's popup opens on style 1's background, with Close hidden and the coarse pen
			// bar first in the content.
			Assert.Equal("Lv5/hand_popup/style/1/bg.png", popup.m_paintBg.sprite.texture.name);
			Assert.Equal("Lv5/hand_popup/model.png", popup.m_model2.sprite.name);
			Assert.False(popup.m_closeBtn.gameObject.activeSelf);
			Assert.Same(popup.m_lv5HandNailPenCuIcons, popup.m_sideBar2ndContent.GetChild(0));
			RenderTexturePainter pen = popup.m_paintCanvas;

			Tap(p, "SideBar2nd/content/PenCuIcons/3");
			// Coarse icon 3 gives colour 4 at brush scale 0.32, and the first pick shows Close and
			// ApplyAll.
			Assert.Equal(ConfigGameColor.Instance.GetLv5HandPopCuColor(4), pen.penColor);
			Assert.Equal(0.32f, pen.brushScale);
			Assert.True(popup.m_closeBtn.gameObject.activeSelf && popup.m_applyAllBtn.gameObject.activeSelf);
			int strokes = Count("Project/pen");
			Paint(p);
			Assert.Equal(strokes + 1, Count("Project/pen"));
			// Fine icon -1 is the eraser at scale 0.16; fine icon 9 then gives colour 10 and turns
			// erasing off.
			Icon(p, 2, "PenXiIcons", -1);
			Assert.True(pen.isErase);
			Assert.Equal(0.16f, pen.brushScale);
			Tap(p, "SideBar2nd/content/PenXiIcons/9");
			Assert.Equal(ConfigGameColor.Instance.GetLv5HandPopXiColor(10), pen.penColor);
			Assert.False(pen.isErase);
			// Stamp 2 from bench 3 and decoration 1 from bench 4; the decoration renderer is on
			// 0.5 s later.
			Icon(p, 3, "YingzhangIcons", 2);
			Icon(p, 4, "DecorateIcons", 1);
			Host.Run(0.5f);
			Assert.True(popup.m_zhuangshi.enabled);
			Tap(p, "CloseBtn");
			Host.Run(3);

			// Closing destroys the popup and puts its results on nail 2 alone: the very paint
			// texture, the seal and the decoration sprites, under design/mask.
			Assert.Null(Host.Find(p));
			Transform mask = F("HandView/model/nails/2/design/mask").transform;
			Assert.Same(popup.m_paintFinalTex, mask.Find("PaintFinal").GetComponent<SpriteRenderer>().sprite.texture);
			Assert.Equal(pen.renderTexture.width, popup.m_paintFinalTex.width);
			Assert.Equal("Lv5/hand_popup/yinzhang/seal_2.png", mask.Find("Yingzhang").GetComponent<SpriteRenderer>().sprite.texture.name);
			Assert.Equal("Lv5/hand_popup/zhuangshi/decorate_1.png", mask.Find("Zhuangshi").GetComponent<SpriteRenderer>().sprite.texture.name);
			Lv5ViewController view = C<Lv5ViewController>("HandView");
			SpriteMask clip = mask.GetComponent<SpriteMask>();
			// Nail 2 takes m_styleMat_1[1] for both its mask and its decoration, with a mask rect
			// of 0.40 by 0.84, and the star moves to that nail.
			Assert.Same(view.m_styleMat_1[1], clip.maskMaterials[0]);
			Assert.Same(view.m_styleMat_1[1], mask.Find("Zhuangshi").GetComponent<SpriteRenderer>().material);
			Assert.Equal(new Rect(0, 0, 0.40f, 0.84f), clip.maskSize);
			Assert.Equal(mask.parent.parent.position, C<ParticleSystem>("Lv5Manager/starBlinkSmall").transform.position);
			Assert.True(F("HandUI/ToolSideBar/Tool_zhijiayou/Target").activeSelf);
			Assert.False(Ticked("Hand", "Tool_zhijiayou"));
			// Nail 1 still has no painted sprite.
			Assert.Null(F("HandView/model/nails/1/design/mask/PaintFinal").GetComponent<SpriteRenderer>().sprite);

			// The other four nails get plain Bench1 and then Close. The polish ticks only after
			// the fifth, and its voice line played only the first time.
			foreach (int nail in new[] { 1, 3, 4, 5 })
			{
				Assert.False(Ticked("Hand", "Tool_zhijiayou"));
				Polish("Hand", nail);
				Tap(p, "SideBar/Bench1");
				Tap(p, "CloseBtn");
				Host.Run(3);
			}
			Assert.True(Ticked("Hand", "Tool_zhijiayou"));
			Assert.Equal(1, Count("VO/40-"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NailPopupKeepsTheLevelOffAndItsShopStopsPaintingUntilItCloses()
		{
			Open();
			Polish("Hand", 3);
			// With the popup open, the sidebar's tip tool does nothing, so its voice line is not
			// heard.
			Play.Tap("HandUI/ToolSideBar/Tool_zhijiajian");
			Host.Run(1);
			Assert.False(Play.Heard("VO/39-"));
			// Coarse icon 11 opens the shop. While the shop is up, a paint drag plays no pen
			// sound; after it closes, one drag does.
			Tap("Lv5HandNailPopup", "SideBar2nd/content/PenCuIcons/11");
			Host.Run(1);
			Assert.NotNull(IapPopup.Instance);
			int strokes = Count("Project/pen");
			Paint("Lv5HandNailPopup");
			Assert.Equal(strokes, Count("Project/pen"));
			Play.Tap("Canvas/IapPopup/container/BtnClose");
			Host.Run(2);
			Paint("Lv5HandNailPopup");
			Assert.Equal(strokes + 1, Count("Project/pen"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FiveHandTicksShowNextWhichResetsTheTicksAndSlidesTheFootIn()
		{
			Open();
			RubFive("Hand", "Tool_dirtyZhijia", "dirty");
			Rub("Hand", "Tool_zhouwen", "wrinkles");
			Host.Run(6);
			RubFive("Hand", "Tool_posunZhijia", "posun");
			Tips("Hand", "Lv5NailIcons", 1);
			Play.Tap("HandUI/SideBar2nd/Close");
			// With four ticks, Next is still hidden.
			Assert.False(F("HandUI/NextBtn").activeInHierarchy);
			Polish("Hand", 1);
			Tap("Lv5HandNailPopup", "SideBar/Bench1");
			Tap("Lv5HandNailPopup", "ApplyAllBtn");
			Host.Run(3);
			Assert.Equal(5, TickController.Instance.count);
			Assert.True(F("HandUI/NextBtn").activeInHierarchy);
			Assert.False(F("FootView").activeSelf);

			// Next zeroes the tick count and hides HandUI. Within 0.5 s the hand slides left while
			// the foot model slides in from the right.
			Play.Tap("HandUI/NextBtn");
			Host.Run(0.5f);
			Assert.Equal(0, TickController.Instance.count);
			Assert.False(F("Canvas/HandUI").activeSelf);
			Assert.True(F("FootUI").activeInHierarchy && F("FootView").activeSelf);
			Assert.InRange(F("HandView").transform.position.x, -9.9f, -0.1f);
			Assert.InRange(F("FootView/model").transform.position.x, 0.1f, 9.9f);
			// By 3 s the hand view is off, the foot model sits at x 0, and the foot's tool bar
			// shows without its secondary bar.
			Host.Run(2.5f);
			Assert.False(F("HandView").activeSelf);
			Assert.Equal(0, F("FootView/model").transform.position.x);
			Assert.True(F("FootUI/ToolSideBar").activeSelf);
			Assert.False(F("FootUI/SideBar2nd").activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FootStepsWithItsOwnTipsAndPopupEndTheLevelOnTheMap()
		{
			Hand();
			RubFive("Foot", "Tool_dirtyZhijia", "dirty");
			Rub("Foot", "Tool_zhouwen", "wrinkles");
			Host.Run(6);
			RubFive("Foot", "Tool_posunZhijia", "posun");
			// The foot has its own icon set, Lv5NailIcons2, and loads foot sprites; closing the
			// tips gives the fourth tick.
			Tips("Foot", "Lv5NailIcons2", 2);
			Assert.Equal("Lv5/foot/zhijiajian/fingernail_2.png", C<SpriteRenderer>("FootView/model/zhijiajian").sprite.texture.name);
			Assert.Equal("Lv5/foot/cover/2.png", C<SpriteRenderer>("FootView/model/cover").sprite.texture.name);
			Play.Tap("FootUI/SideBar2nd/Close");
			Assert.Equal(4, TickController.Instance.count);

			// Nail 4 opens Lv5HandNailPopup2 on style 2's foot background, while its backdrop is
			// still the hand popup's.
			Polish("Foot", 4);
			Lv5HandNailPopupController2 popup = C<Lv5HandNailPopupController2>("Lv5HandNailPopup2");
			Assert.Equal("Lv5/foot_popup/style/2/bg.png", popup.m_paintBg.sprite.texture.name);
			Assert.Equal("Lv5/foot_popup/model.png", popup.m_model2.sprite.name);
			Assert.Equal("Lv5/hand_popup/bg.png", popup.m_bg.sprite.name);
			Icon("Lv5HandNailPopup2", 3, "YingzhangIcons", 1);
			Host.Run(0.5f);
			Assert.Equal("Lv5/foot_popup/yinzhang/seal_1.png", popup.m_yingzhang.sprite.texture.name);
			// Nothing is unlocked before the last step.
			Assert.Equal(0, PlayerPrefs.GetInt("UnlockMapLevel", 0));
			// ApplyAllBtn puts the same paint texture and seal on all five foot nails, nail i
			// taking m_styleMat_2[i - 1]. It ticks the polish and stores 5.
			Tap("Lv5HandNailPopup2", "ApplyAllBtn");
			Host.Run(3);

			Lv5ViewController2 view = C<Lv5ViewController2>("FootView");
			for (int i = 1; i <= 5; i++)
			{
				Transform mask = F("FootView/model/nails/" + i + "/design/mask").transform;
				Assert.Same(popup.m_paintFinalTex, mask.Find("PaintFinal").GetComponent<SpriteRenderer>().sprite.texture);
				Assert.Equal("Lv5/foot_popup/yinzhang/seal_1.png", mask.Find("Yingzhang").GetComponent<SpriteRenderer>().sprite.texture.name);
				Assert.Same(view.m_styleMat_2[i - 1], mask.GetComponent<SpriteMask>().maskMaterials[0]);
			}
			Assert.Equal(new Rect(0, 0, 0.64f, 0.77f), C<SpriteMask>("FootView/model/nails/5/design/mask").maskSize);
			Assert.True(Ticked("Foot", "Tool_zhijiayou"));
			Assert.Equal(5, PlayerPrefs.GetInt("UnlockMapLevel", 0));
			Transform finish = F("FootUI/MenuList/Btn_finish").transform;
			Assert.True(finish.gameObject.activeInHierarchy);
			// The star sits on the finish button, and the scene is Map 2.5 s later.
			Assert.Equal(finish.position, C<ParticleSystem>("Lv5Manager/starBlinkSmall").transform.position);
			Assert.Equal("Lv5", Host.ActiveScene);
			Host.Run(2.5f);
			Assert.Equal("Map", Host.ActiveScene);
			Assert.Empty(Host.Errors);
		}
	}
}
