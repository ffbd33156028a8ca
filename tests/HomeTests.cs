/*
 * Drives the home screen through the simulated host. Each test starts the game with Play, taps UI
 * objects by their hierarchy path and advances simulated seconds with Host.Run so delayed calls
 * and popup opening and closing can finish. It then checks saved PlayerPrefs, the audio volume,
 * log lines in Host.Lines, popup instances and what is left in the scene tree.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class HomeTests
	{
		[Fact]
		public void AudioSwitchMutesAndTheSettingSurvivesARestart()
		{
			Play.Home();
			Play.Tap("Canvas/btnAudio");

			Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
			Assert.Equal(0, AudioListener.volume);
			// Saves the setting, then restarts and runs ten seconds so the home screen is rebuilt
			// before checking that mute was restored, with volume zero and the toggle on.
			PlayerPrefs.Save();
			Play.Restart();
			Host.Run(10);
			Assert.Equal(0, AudioListener.volume);
			Assert.True(Play.Find("Canvas/btnAudio").GetComponent<Toggle>().isOn);

			Play.Tap("Canvas/btnAudio");
			Assert.Equal(1, PlayerPrefs.GetInt("audio", 0));
			Assert.Equal(1, AudioListener.volume);
		}

		[Fact]
		public void FacebookAndPrivacyOpenTheirAddressesAfterAQuarterSecond()
		{
			Play.Home();
			Play.Tap("Canvas/btn_fb");
			// Nothing is opened on the tap itself; only after 0.3 simulated seconds must the
			// open-url line appear.
			Assert.DoesNotContain("[open url] " + GameConfig.FBLink, Host.Lines);
			Host.Run(0.3f);
			Assert.Contains("[open url] " + GameConfig.FBLink, Host.Lines);

			Play.Tap("Canvas/btn_privacy");
			Host.Run(0.3f);
			Assert.Contains("[open url] " + GameConfig.PrivacyLink, Host.Lines);
		}

		[Fact]
		public void RateUsShowsWhyThenRatesAndCloses()
		{
			Play.Home();
			Play.Tap("Canvas/btn_rateus");
			Host.Run(2);
			Assert.True(Play.Find("RateUsPopUp/container/Text/1").activeInHierarchy);
			Assert.False(Play.Find("RateUsPopUp/container/Btns/BtnNotnow").activeInHierarchy);

			Play.Tap("RateUsPopUp/container/Btns/BtnWhy");
			Assert.False(Play.Find("RateUsPopUp/container/Text/1").activeInHierarchy);
			Assert.True(Play.Find("RateUsPopUp/container/Text/2").activeInHierarchy);
			Assert.True(Play.Find("RateUsPopUp/container/Btns/BtnNotnow").activeInHierarchy);

			Play.Tap("RateUsPopUp/container/Btns/BtnRateus");
			Assert.True(UnlockManager.instance.GetRateused());
			Assert.Equal(1, PlayerPrefs.GetInt("RateUsClicked"));
			// With no store review on this platform, rating only logs a line, and the popup must
			// be gone from under Canvas three seconds later with no errors.
			Assert.Contains("[log] rate us: no store review to open on this platform", Host.Lines);
			Host.Run(3);
			Assert.Null(Host.Find("Canvas/RateUsPopUp"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NotNowClosesThroughTheCloseEventsWithItsCallback()
		{
			Play.Home();
			// Opens the popup directly instead of by a tap, so listeners and the close delegate
			// are attached before any button is pressed.
			RateUsPopUp popup = BasePopUp.Show<RateUsPopUp>("RateUsPopUp", null);
			string order = "";
			bool? answer = null;
			popup.onWillCloseEvent.AddListener(() => order += "will ");
			popup.onCloseEvent.AddListener(() => order += "closed ");
			popup.SetCloseDelegate(rated => answer = rated);
			Host.Run(2);

			Play.Tap("RateUsPopUp/container/Btns/BtnWhy");
			Play.Tap("RateUsPopUp/container/Btns/BtnNotnow");
			// Right after Not now only the will-close event has fired and BlockLayer2 still
			// exists, yet a tap on btnPlay must still reach an object.
			Assert.Equal("will ", order);
			Assert.NotNull(Host.Find("BlockLayer2"));
			Assert.StartsWith("[input] tap on btnPlay reaches ", TapResult("Canvas/btnPlay"));
			Host.Run(2);
			Assert.Equal("will closed ", order);
			Assert.False(answer);
			// Passes when the popup converts to false, as a destroyed Unity object does.
			Assert.False(popup);
			Assert.Null(Host.Find("BlockLayer2"));
		}

		/// <summary>
		/// Taps the path and returns the last line the host recorded, which is the tap's own input
		/// line.
		/// </summary>
		static string TapResult(string path)
		{
			Play.Tap(path);
			return Host.Lines[Host.Lines.Count - 1];
		}

		[Fact]
		public void ShopSellsNothingHereButAPaidAnswerUnlocksAndHidesTheShop()
		{
			Play.Home();
			Play.Tap("Canvas/btn_shop");
			Host.Run(2);
			Assert.False(Play.Find("IapPopup/container/Btns/BtnVideo").activeInHierarchy);

			// With no store, BtnFull only logs that the full version is not paid; nothing unlocks
			// and the shop popup stays open.
			Play.Tap("IapPopup/container/Btns/BtnFull");
			Assert.Contains("[log] store: no store on this platform, " + UnlockManager.full_version + " is not paid", Host.Lines);
			Assert.False(UnlockManager.instance.GetUnlockFullVersion());
			Assert.True(IapPopup.Instance != null);

			bool levels = false;
			Messenger.AddListener("event_unlock_level", () => levels = true);
			// Calls the store's success callback directly: it must unlock at once, send
			// event_unlock_level, and within two seconds close the shop and hide its button.
			PluginManager.Instance.OnPurchaseResult(UnlockManager.full_version, true);
			Assert.True(UnlockManager.instance.GetUnlockFullVersion());
			Assert.True(levels);
			Host.Run(2);
			Assert.True(IapPopup.Instance == null);
			Assert.False(Play.Find("Canvas/btn_shop").activeInHierarchy);
		}

		[Fact]
		public void EscapeAsksToQuitLeftStaysRightQuits()
		{
			Play.Start();
			Host.Run(1);
			// Escape at one second opens no confirm popup; at ten seconds it must, since BtnLeft
			// is tapped inside it.
			Host.PressKey(KeyCode.Escape);
			Assert.True(ConfirmPopUpController.Instance == null);

			Host.Run(9);
			Host.PressKey(KeyCode.Escape);
			Host.Run(2);
			// The left button closes the dialog without quitting; the right one below requests the
			// quit.
			Play.Tap("ConfirmPopUp/container/Btns/BtnLeft");
			Host.Run(2);
			Assert.True(ConfirmPopUpController.Instance == null);
			Assert.False(Host.QuitRequested);

			Host.PressKey(KeyCode.Escape);
			Host.Run(2);
			Play.Tap("ConfirmPopUp/container/Btns/BtnRight");
			Assert.True(Host.QuitRequested);
		}
	}
}
