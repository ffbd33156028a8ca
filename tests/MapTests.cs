/*
 * Drives the Map scene through the test host. OpenMap starts a run with cleared prefs, writes the
 * unlock progress and the all-levels flag, and then opens Map again so the map reads those values
 * as it loads. Open reports whether a level node can be played and asserts on every call that its
 * Gray overlay agrees. The tests cover which nodes open, tapping, the reset popup, the shop, home
 * and audio buttons, a purchase result, and the shadow shown while an interstitial is waited for.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MapTests
	{
		// the map opened with this progress, as when coming back to it from a level
		static void OpenMap(int unlockMapLevel, bool allLevelsBought = false)
		{
			Play.Start("Map");
			// These prefs are written after Start, so the second OpenScene below is the load that
			// sees them.
			PlayerPrefs.SetInt("UnlockMapLevel", unlockMapLevel);
			PlayerPrefs.SetInt(UnlockManager.all_level, allLevelsBought ? 1 : 0);
			Host.OpenScene("Map");
			Host.Run(2);
		}

		static bool Open(int level)
		{
			GameObject node = Play.Find("Map/Lv" + level);
			// A node is open only when both its sprite and its collider are enabled; the Gray
			// child must be active exactly when it isn't.
			bool open = node.GetComponent<SpriteRenderer>().enabled && node.GetComponent<Collider2D>().enabled;
			Assert.Equal(!open, node.transform.Find("Gray").gameObject.activeSelf);
			return open;
		}

		[Fact]
		public void PlayOnHomeLeadsToTheMapWithoutAnInterstitial()
		{
			Play.Home();
			Play.Tap("Canvas/btnPlay");
			// 2.4 seconds after Play the scene is still Home; five more seconds reach the Map,
			// with no interstitial attempted on this path.
			Host.Run(2.4f);
			Assert.Equal("Home", Host.ActiveScene);
			Host.Run(5);

			Assert.Equal("Map", Host.ActiveScene);
			Assert.True(Play.Heard("VO/2-Let's play"));
			Assert.DoesNotContain("[log] interstitial: no ad shown", Host.Lines);
			Assert.False(Play.Find("Canvas/adsShadow").activeSelf);
			Assert.True(Open(1));
			Assert.False(Open(2));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NodesOpenUpToTheLevelAfterTheLastOneFinishedAndTheNewestGetsTheParticle()
		{
			// With 2 as the last finished level, nodes 1 to 3 open (the one after it included) and
			// the unlock particle plays on Lv3, the newest.
			OpenMap(2);
			Assert.True(Open(1) && Open(2) && Open(3));
			Assert.False(Open(4) || Open(7));
			Assert.Equal(Play.Find("Map/Lv3").transform.position, MapManager.Instance.m_unlockParticle.transform.position);
			Assert.True(MapManager.Instance.m_unlockParticle.isPlaying);
			Assert.True(Play.Heard("Sound/tool_complete"));
		}

		[Fact]
		public void AllNodesOpenWhenAllLevelsAreBought()
		{
			OpenMap(0, true);
			for (int i = 1; i <= 7; i++) Assert.True(Open(i));
		}

		[Fact]
		public void TappingAnOpenNodeStartsItsLevelOnceAndAGreyedOneOrOneUnderAPopupDoesNothing()
		{
			// Progress 1 opens only Lv1 and Lv2, so tapping the grey Lv3 plays no VO and saves no
			// CurrentLv.
			OpenMap(1);
			Play.Tap("Map/Lv3");
			Host.Run(5);
			Assert.False(Play.Heard("VO/5-Tokyo Body Ca"));
			Assert.False(PlayerPrefs.HasKey("CurrentLv"));

			Play.Tap("Canvas/btnReset");
			Host.Run(2);
			// While the reset popup is open, a tap on an open node is ignored.
			Play.Tap("Map/Lv2");
			Host.Run(5);
			Assert.False(Play.Heard("VO/4-Beijing Hair"));
			Assert.False(PlayerPrefs.HasKey("CurrentLv"));
			Play.Tap("ResetPopup/container/Btns/BtnNo");
			Host.Run(2);

			Play.Tap("Map/Lv2");
			// A double tap yields a single VO line, so the level starts once; CurrentLv is then
			// saved as 1 for scene Lv2.
			Play.Tap("Map/Lv2");
			Assert.Single(Host.Lines, l => l.StartsWith("[audio] VO/4-Beijing Hair"));
			Host.Run(10);
			Assert.Equal(1, PlayerPrefs.GetInt("CurrentLv"));
			Assert.Equal("Lv2", Host.ActiveScene);
			Assert.Null(Host.Find("BlockLayer2"));
		}

		[Fact]
		public void ResetGreysTheNodesAgainAndNoJustCloses()
		{
			// Progress 3 opens Lv4; No keeps it open, while Yes sets the progress to 0, leaves
			// only Lv1 open and removes the popup.
			OpenMap(3);
			Play.Tap("Canvas/btnReset");
			Host.Run(2);
			Play.Tap("ResetPopup/container/Btns/BtnNo");
			Host.Run(2);
			Assert.True(Open(4));

			Play.Tap("Canvas/btnReset");
			Host.Run(2);
			Play.Tap("ResetPopup/container/Btns/BtnYes");
			Host.Run(2);
			Assert.Equal(0, UnlockManager.instance.GetUnlockMapLevel());
			Assert.True(Open(1));
			Assert.False(Open(2));
			Assert.Null(Host.Find("Canvas/ResetPopup"));
		}

		[Fact]
		public void ResetIsRefusedWhenAllLevelsAreBought()
		{
			OpenMap(3, true);
			// ResetMapState is called directly: with every level bought the progress stays at 3
			// and Lv7 stays open.
			MapManager.Instance.viewController.ResetMapState();
			Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
			Assert.True(Open(7));
		}

		[Fact]
		public void HomeShopAndAudioButtons()
		{
			OpenMap(0);
			Play.Tap("Canvas/btnAudio");
			// Audio starts at the default 1; one tap saves 0 and mutes the AudioListener.
			Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
			Assert.Equal(0, AudioListener.volume);

			Play.Tap("Canvas/btnShop");
			Host.Run(2);
			Assert.True(IapPopup.Instance != null);
			Play.Tap("IapPopup/container/BtnClose");
			Host.Run(2);

			Play.Tap("Canvas/btnHome");
			Host.Run(5);
			Assert.Equal("Home", Host.ActiveScene);
		}

		[Fact]
		public void APurchaseOfTheLevelsOpensEveryNode()
		{
			OpenMap(0);
			Play.Tap("Canvas/btnShop");
			Host.Run(2);
			// A successful result for the all_level product opens every node without the map being
			// reopened.
			PluginManager.Instance.OnPurchaseResult(UnlockManager.all_level, true);
			for (int i = 1; i <= 7; i++) Assert.True(Open(i));
		}

		[Fact]
		public void BackFromALevelTheShadowWaitsForTheInterstitialThatCannotShow()
		{
			Play.Start("Map");
			while (!Host.Lines.Contains("[log] interstitial: no ad shown")) Host.Step();
			Assert.True(Play.Find("Canvas/adsShadow").activeSelf);
			Host.Run(1);
			Assert.False(Play.Find("Canvas/adsShadow").activeSelf);
			Assert.True(MapManager.Instance.m_unlockParticle.isPlaying);
		}
	}
}
