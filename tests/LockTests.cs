/*
 * Places each lock component as its prefab would and checks what a tap does while it is locked and
 * what opens it. Rig resets the rig and saves purchase records before anything is built. Place
 * sets a lock's fields through dynamic, so one helper serves six component types. Locked looks for
 * a lockImg child, and ShopFor checks and closes the shop a tap opened. Purchases are answered by
 * calling PluginManager.Instance.OnPurchaseResult, video unlocks are stamped into PlayerPrefs with
 * Stamp, and the host's log lines show alerts, store requests and sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using B = Player.Build;
using R = Tests.ToolRig;
using Shop = IapPopup.IapShopType;

namespace Tests
{
	// The locks, each placed as a prefab holds it, over the game's UnlockManager, IapPopup and PluginManager:
	// here no video ad shows and nothing is paid unless the test answers paid as the store would.
	public class LockTests
	{
		/// <summary>
		/// The alert logged each time a video unlock is asked for; tests count it to tell how many
		/// video requests were made.
		/// </summary>
		const string NoVideo = "[log] alert: No video is available right now. Please try again later.";
		const string Iap = "Iap", Video = "Video";

		// a camera and a canvas with the game's prefabs, these purchase records saved before the start
		static void Rig(params string[] records)
		{
			R.Start();
			Player.Game.Register();
			// Records are saved after R.Start and before any lock is built.
			foreach (string key in records) PlayerPrefs.SetInt(key, 1);
		}

		static string Stamp(double hoursAgo)
		{
			// A tick count hoursAgo hours before now, as a string: Stamp(23) is 23 hours old and
			// Stamp(0) is now.
			return (DateTime.Now.Ticks - TimeSpan.FromHours(hoursAgo).Ticks).ToString();
		}

		/// <summary>
		/// Every kind the tests place. EachPurchaseRecordOpensItsLocks walks these keys, and its
		/// expected lines list the kinds in this order.
		/// </summary>
		static readonly Dictionary<string, Type> s_kinds = new Dictionary<string, Type>
		{
			{ "tool", typeof(BaseTool) }, { "icon", typeof(ToolIconButton) }, { "touch", typeof(UITouchLock) },
			{ "touch2", typeof(UITouchLock2) }, { "touch3", typeof(UITouchLock3) }, { "map", typeof(MapTouchLock) },
		};

		// a lock as its prefab holds it, the one badge in both sprite fields: a tool (R.Tool) or an Image at canvas
		// pixels (x, -300), or for "map" a sprite with a collider at (x / 100, 2)
		static Component Place(string kind, string id, float x, string type, Shop shop = Shop.Full_Level)
		{
			// Declared dynamic so one helper can set id, lockType, iapShopType and the sprites on
			// every lock type by field name.
			dynamic l;
			if (kind == "tool") l = R.Tool<BaseTool>(x, -300);
			else if (kind == "map") l = R.Target(id, null, x / 100, 2).gameObject.AddComponent<MapTouchLock>();
			else l = B.Image(id, R.canvas, x, -300).gameObject.AddComponent(s_kinds[kind]);
			l.name = id;
			l.id = id;
			// Each type has its own LockType enum, so the name is parsed into the enum type of the
			// field's current value; "Iap" becomes that type's own Iap.
			l.lockType = (dynamic)Enum.Parse(((object)l.lockType).GetType(), type);
			l.iapShopType = shop;
			l.iapUnlockSprite = l.adUnlockSprite = Resources.Load<Sprite>("UI/lock");
			return l;
		}

		static bool Locked(Component c)
		{
			// A lock counts as locked while a lockImg child sits under it.
			return c.transform.Find("lockImg") != null;
		}

		// the shop asked the store for this product, which answered unpaid
		static bool Asked(string product)
		{
			// Matches the host's store line for an unpaid request, so true means the shop asked
			// for this product.
			return Host.Lines.Contains("[log] store: no store on this platform, " + product + " is not paid");
		}

		// the shop is up for this shop type, with the video option or not; closes it
		static void ShopFor(Shop type, bool video = false)
		{
			// One second for the shop to open and two after closing for it to be destroyed.
			// Instance is compared with == because Unity reports a destroyed object as equal to
			// null, which Assert.NotNull would not see.
			Host.Run(1);
			Assert.True(IapPopup.Instance != null, "no shop");
			Assert.Equal(type, IapPopup.Instance.shopType);
			Assert.Equal(video, Play.Find("IapPopup/container/Btns/BtnVideo").activeInHierarchy);
			Play.Tap("IapPopup/container/BtnClose");
			Host.Run(2);
			Assert.True(IapPopup.Instance == null);
		}

		// a salon level as its scene holds it: the level 3 manager (which shows no scene lock), a view, and the
		// level UI U on the canvas with its side bars
		static U Salon<U>(Action<U> build) where U : BaseSalonUI
		{
			U ui = null;
			R.Build(() =>
			{
				Lv3Manager manager = B.Go("Manager").AddComponent<Lv3Manager>();
				manager.m_bg = B.Sprite("bg", null);
				manager.preLoadTextures = B.Preload(new[] { "Lv3/bg.png" });
				ui = R.canvas.gameObject.AddComponent<U>();
				Player.Scenes.Salon.Build(manager, B.Go("View").AddComponent<BaseSalonView>(), ui);
				build(ui);
			});
			// Three seconds for the level to finish starting before the test taps it.
			Host.Run(3);
			return ui;
		}

		// the scene lock, as BaseSalonManager.ShowSceneLocking places it
		static ScenLockedController SceneLock(string id)
		{
			// Instantiated from Resources and parented to the Canvas-tagged object with its local
			// layout kept; unlockId is set only after instantiation.
			Transform t = UnityEngine.Object.Instantiate(Resources.Load<Transform>("ScenLocked"));
			t.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
			ScenLockedController scene = t.GetComponent<ScenLockedController>();
			scene.unlockId = id;
			return scene;
		}

		[Fact]
		public void LockedToolHoldsItsGroupAndOpensTheShopOfItsType()
		{
			BaseTool brush = null, comb = null;
			// Run twice, once with no records and once with all_content saved, so both runs lay
			// out the same brush and comb in one group.
			Action build = () =>
			{
				brush = (BaseTool)Place("tool", "brush", -200, Iap, Shop.Full_Decora);
				comb = R.Tool<BaseTool>(200, -300);
				brush.groupId = comb.groupId = "hair";
			};
			Rig();
			R.Build(build);
			List<int> starts = R.Count(comb.onToolStart);
			// The locked brush's badge is parented to the canvas and its drag is off. The comb in
			// the same group gives no tool start when dragged.
			Assert.Equal(R.canvas, brush.lockImg.transform.parent);
			Assert.False(brush.drager.enabled);
			Host.Drag(comb.gameObject, R.At(2, 0));
			Assert.Empty(starts);

			// The brush opens the Full_Decora shop. Its product button asks for all_content, the
			// store answers unpaid, and the brush stays locked.
			Host.Tap(brush.gameObject);
			Host.Run(1);
			Play.Tap("IapPopup/container/Btns/BtnProduct");
			Assert.True(Asked(UnlockManager.all_content));
			ShopFor(Shop.Full_Decora);
			Assert.NotNull(brush.lockImg);

			// With all_content saved no badge is made, the comb starts once and the brush drags.
			Rig(UnlockManager.all_content);
			R.Build(build);
			starts = R.Count(comb.onToolStart);
			Assert.Null(brush.lockImg);
			Host.Drag(comb.gameObject, R.At(2, 0));
			Assert.Single(starts);
			Assert.True(brush.drager.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LockedIconsWaitForTheContentPurchase()
		{
			Rig();
			List<string> clicks = new List<string>();
			Lv5UIController2 ui = Salon<Lv5UIController2>(u =>
			{
				Player.Scenes.Salon.TapTool(u, "zhijiajian", 0, u.OnZhijiajianToolTouch);
				u.m_lv5NailIcons = Player.Scenes.Salon.Icons(u, "nail", 2, t => clicks.Add(t.name));
				foreach (Transform icon in u.m_lv5NailIcons)
				{
					ToolIconButton b = icon.GetComponent<ToolIconButton>();
					// Icon 0 takes the iap lock and icon 1 the video lock.
					b.lockType = icon.name == "0" ? ToolIconButton.LockType.Iap : ToolIconButton.LockType.Video;
					b.iapUnlockSprite = b.adUnlockSprite = Resources.Load<Sprite>("UI/lock");
				}
			});
			Play.Tap("Canvas/ToolSideBar/zhijiajian");
			Host.Run(1);
			// The locked icon relays no click and brings up the shop.
			Play.Tap("Canvas/SideBar2nd/nail/0");
			Assert.Empty(clicks);
			Host.Run(1);
			Play.Tap("IapPopup/container/Btns/BtnProduct");
			Assert.True(Asked(UnlockManager.all_content));
			Assert.True(Locked(ui.m_lv5NailIcons.GetChild(0)));

			// Answering paid for all_content closes the shop and opens both icons, the video one
			// included.
			PluginManager.Instance.OnPurchaseResult(UnlockManager.all_content, true);
			Host.Run(2);
			Assert.True(IapPopup.Instance == null);
			Play.Tap("Canvas/SideBar2nd/nail/0");
			Play.Tap("Canvas/SideBar2nd/nail/1");
			Assert.Equal(new[] { "0", "1" }, clicks);
			Assert.False(Locked(ui.m_lv5NailIcons.GetChild(1)));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TouchAndMapLocksKeepTheirTapUntilOpened()
		{
			Rig();
			// open2 has a video stamp one hour old, so it starts open.
			PlayerPrefs.SetString("open2", Stamp(1));
			UITouchLock one = null, open = null;
			UITouchLock2 two = null, open2 = null;
			Component three = null;
			MapTouchLock map = null;
			R.Build(() =>
			{
				one = (UITouchLock)Place("touch", "one", -400, Iap, Shop.Full_Decora);
				open = (UITouchLock)Place("touch", "open", -200, "None");
				two = (UITouchLock2)Place("touch2", "two", 0, Video);
				open2 = (UITouchLock2)Place("touch2", "open2", 200, Video);
				three = Place("touch3", "three", 400, Iap, Shop.Full_Decora);
				map = (MapTouchLock)Place("map", "map", 0, Iap, Shop.Full_Decora);
			});
			List<int> clicks = R.Count(one.onTouchClick), openClicks = R.Count(open.onTouchClick), downs = R.Count(two.onTouchDown);

			// A None lock relays the tap and plays the common button sound.
			Host.Tap(open.gameObject);
			Assert.Single(openClicks);
			Assert.True(Play.Heard("Sound/button_common"));
			Host.Tap(one.gameObject);
			Assert.Empty(clicks);
			ShopFor(Shop.Full_Decora);

			// UITouchLock2 only relays the press, telling whether the item was locked
			Host.Tap(two.gameObject);
			// A locked tap leaves the lock's id in unlockSceneModuleStr and an open one leaves it
			// empty; two's press is relayed once.
			Assert.Equal("two", UnlockManager.unlockSceneModuleStr);
			Host.Tap(open2.gameObject);
			Assert.Equal("", UnlockManager.unlockSceneModuleStr);
			Assert.Single(downs);

			Host.Tap(three.gameObject);
			ShopFor(Shop.Full_Decora);

			// the map lock's owner asks it on a tap: false while locked
			Assert.False(map.OnClick());
			Assert.Contains("[audio] sound/button", Host.Lines);
			ShopFor(Shop.Full_Decora);
			// Of the locks checked here, only open2 is without a badge.
			Assert.True(Locked(one) && Locked(two) && !Locked(open2) && Locked(three) && Locked(map));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnIapLockWithItsOwnBadgeShowsItAndOpensTheShop()
		{
			Rig();
			List<Component> locks = new List<Component>();
			R.Build(() =>
			{
				foreach (string kind in new[] { "touch", "touch3", "map", "tool" })
				{
					// Four locks 300 apart from x -450, each with its own iap badge.
					dynamic l = Place(kind, kind, -450 + locks.Count * 300, Iap, Shop.Full_Decora);
					l.iapUnlockSprite = Resources.Load<Sprite>("UI/lock_iap");
					locks.Add(l);
				}
			});
			Host.Tap(locks[0].gameObject);
			ShopFor(Shop.Full_Decora);
			Host.Tap(locks[1].gameObject);
			ShopFor(Shop.Full_Decora);
			Assert.False(((MapTouchLock)locks[2]).OnClick());
			ShopFor(Shop.Full_Decora);
			Host.Tap(locks[3].gameObject);
			ShopFor(Shop.Full_Decora);
			// The touch3 lock shows lock_iap, its iap sprite, not the shared one.
			Assert.Equal("UI/lock_iap", locks[1].transform.Find("lockImg").GetComponent<UnityEngine.UI.Image>().sprite.name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SceneLockOffersTheShopThenALockAndTheWayToTheMap()
		{
			Rig();
			GameObject level = null;
			R.Build(() => level = B.Image("level", R.canvas).gameObject);
			ScenLockedController scene = SceneLock("scene_lock_3");
			// The scene lock brings up the Full_Level shop with its video button; asking for a
			// video only logs the no-video alert.
			Host.Run(1);
			Play.Tap("IapPopup/container/Btns/BtnVideo");
			Assert.Contains(NoVideo, Host.Lines);
			ShopFor(Shop.Full_Level, true);
			// Its mask is half transparent and takes taps meant for the level behind it.
			Assert.Equal(0.5f, scene.mask.color.a, 3);
			Assert.Equal(scene.mask.gameObject, Host.HitTest(level));

			// The lock button plays the button sound and opens the same shop again. The map button
			// leads to Map without saving the lock's id.
			Play.Tap("Canvas/ScenLocked/lockBtn");
			Assert.Contains("[audio] Sound/button", Host.Lines);
			ShopFor(Shop.Full_Level, true);
			Play.Tap("Canvas/ScenLocked/mapBtn");
			Host.Run(5);
			Assert.Equal("Map", Host.ActiveScene);
			Assert.False(PlayerPrefs.HasKey("scene_lock_3"));
			Assert.Empty(Host.Errors);
			// the lock lets go of the event only in Remove: it still listens, gone with its scene
			Messenger.RemoveListener("event_unlock_level", scene.Remove);
		}

		[Fact]
		public void PaidAnswersOpenTheLevelsThenTheContent()
		{
			Rig();
			BaseTool mask = null;
			Lv1UIController ui = Salon<Lv1UIController>(u =>
			{
				u.m_eyebrowTool = Player.Scenes.Salon.Tool<BaseTool>(u, "eyebrow", 200).transform;
				u.m_anceTool = Player.Scenes.Salon.Tool<BaseTool>(u, "ance", 100).transform;
				u.m_maskTool = Player.Scenes.Salon.TapTool(u, "mask", 0, null).transform;
				u.m_eyeMaskTool = Player.Scenes.Salon.TapTool(u, "eyeMask", -100, u.ShowEyemaskIcons).transform;
				u.m_Lv1EyemaskIcons = (RectTransform)B.Ui("eyemasks", u.m_sideBar2nd, -80).transform;
				mask = (BaseTool)Place("tool", "0", 0, Iap, Shop.Full_Decora);
				mask.transform.SetParent(u.m_Lv1EyemaskIcons, false);
			});
			ScenLockedController scene = SceneLock("scene_lock_3");
			Host.Run(1);
			// An all_level answer removes the scene lock and the shop and plays the unlock sound.
			// The eye-mask tool, a Full_Decora lock, keeps its badge.
			PluginManager.Instance.OnPurchaseResult(UnlockManager.all_level, true);
			Host.Run(2);
			Assert.True(scene == null && IapPopup.Instance == null);
			Assert.True(Play.Heard("UI/KeyUnlock"));
			Assert.NotNull(mask.lockImg);

			// the level reaches its eye-mask step, which opens the eye-mask tool
			ui.ActiveTools(true, 5);
			Host.Run(1);
			Play.Tap("Canvas/ToolSideBar/eyeMask");
			Host.Run(1);
			// The locked mask opens the shop. The all_content answer then removes its badge and
			// enables its drag at once.
			Host.Tap(mask.gameObject);
			Host.Run(1);
			PluginManager.Instance.OnPurchaseResult(UnlockManager.all_content, true);
			Assert.Null(mask.lockImg);
			Assert.True(mask.drager.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AVideoUnlockLastsADayAndOnlyForVideoLocks()
		{
			Rig();
			List<Component> locks = new List<Component>();
			string[] kinds = { "icon", "touch", "touch2", "touch3", "map" };
			foreach (string kind in kinds)
			{
				// Three stamps per kind: 23 hours old, 25 hours old and fresh, the last on an iap
				// lock.
				PlayerPrefs.SetString(kind + "_day", Stamp(23));
				PlayerPrefs.SetString(kind + "_old", Stamp(25));
				PlayerPrefs.SetString(kind + "_iap", Stamp(0));
			}
			R.Build(() =>
			{
				foreach (string kind in kinds)
				{
					locks.Add(Place(kind, kind + "_day", 0, Video));
					locks.Add(Place(kind, kind + "_old", 0, Video));
					locks.Add(Place(kind, kind + "_iap", 0, Iap));
				}
			});
			// Only the 23-hour stamps open the video locks; the 25-hour ones stay locked.
			List<string> open = locks.FindAll(l => !Locked(l)).ConvertAll(l => l.name);
			// the map-scene rule (UITouchLock2, MapTouchLock) takes a stamp whatever the lock's type
			Assert.Equal(new[] { "icon_day", "touch_day", "touch2_day", "touch2_iap", "touch3_day", "map_day", "map_iap" }, open);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EachPurchaseRecordOpensItsLocks()
		{
			string[][] records = { new string[0], new[] { UnlockManager.all_content }, new[] { UnlockManager.all_level }, new[] { UnlockManager.full_version } };
			List<string> opened = new List<string>();
			foreach (string[] bought in records)
			{
				// Each record set starts from a fresh rig, so earlier purchases do not carry over.
				Rig(bought);
				List<Component> locks = new List<Component>();
				R.Build(() =>
				{
					foreach (string kind in s_kinds.Keys)
					{
						locks.Add(Place(kind, kind + "_level", 0, Iap, Shop.Full_Level));
						locks.Add(Place(kind, kind + "_decora", 0, Iap, Shop.Full_Decora));
					}
				});
				opened.Add(string.Join(" ", locks.FindAll(l => !Locked(l)).ConvertAll(l => l.name)));
			}
			// all_content opens the Full_Decora locks except touch2's and map's. all_level opens
			// every Full_Level lock plus touch2_decora and map_decora. full_version opens all
			// twelve.
			Assert.Equal(new[]
			{
				"",
				"tool_decora icon_decora touch_decora touch3_decora",
				"tool_level icon_level touch_level touch2_level touch2_decora touch3_level map_level map_decora",
				"tool_level tool_decora icon_level icon_decora touch_level touch_decora touch2_level touch2_decora touch3_level touch3_decora map_level map_decora",
			}, opened);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AVideoUnlockIsRefusedWhenNoAdShows()
		{
			Rig();
			List<Component> locks = new List<Component>();
			R.Build(() =>
			{
				foreach (string kind in new[] { "tool", "icon", "touch", "touch3", "map" })
				{
					locks.Add(Place(kind, kind, -400 + locks.Count * 200, Video));
				}
			});
			// The tool and icon locks log the no-video alert straight away; the touch lock logs
			// the no-connection alert instead.
			Host.Tap(locks[0].gameObject);
			Host.Tap(locks[1].gameObject);
			Assert.Equal(2, Host.Lines.FindAll(l => l == NoVideo).Count);
			Host.Tap(locks[2].gameObject);
			Assert.Contains("[log] alert: Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.", Host.Lines);

			// touch3 and map open the Full_Level shop with its video button. Each video tap there
			// logs the alert again, four in all.
			Host.Tap(locks[3].gameObject);
			Host.Run(1);
			Play.Tap("IapPopup/container/Btns/BtnVideo");
			ShopFor(Shop.Full_Level, true);
			Assert.False(((MapTouchLock)locks[4]).OnClick());
			Host.Run(1);
			Play.Tap("IapPopup/container/Btns/BtnVideo");
			ShopFor(Shop.Full_Level, true);
			Assert.Equal(4, Host.Lines.FindAll(l => l == NoVideo).Count);

			// No refused video leaves a stamp under a lock's id, every lock keeps its badge and no
			// unlock sound plays.
			Assert.True(locks.TrueForAll(l => !PlayerPrefs.HasKey(l.name)));
			Assert.True(locks.TrueForAll(l => Locked(l)));
			Assert.False(Play.Heard("UI/KeyUnlock") || Play.Heard("UI/key_unlock"));
			Assert.Empty(Host.Errors);
		}
	}
}
