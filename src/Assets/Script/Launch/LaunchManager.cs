/*
 * Shows the platform's studio splash, waits for the plugin network check callback, and then starts
 * the Home page loading. Audio volume is restored from the saved pref before Home loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LaunchManager : MonoBehaviour {
	public GameObject studio_iOS;
	public GameObject studio_Android;

	[Header("Other")]
	[Range(0.1f, 1)]
	public float bgVolume = 1;

	void Awake() {
		studio_Android.SetActive (false);
		studio_iOS.SetActive (false);
		// Android shows the Android splash, and every other platform shows the iOS one.
		if (Application.platform == RuntimePlatform.Android) {
			studio_Android.SetActive (true);
		} else {
			studio_iOS.SetActive (true);
		}

	}

	void Start() {
		// The callback's message is ignored, and the game starts on any callback.
		PluginManager.Instance.AddNetworkCheckCallBack (delegate(string msg) {
			StartCoroutine (StartGame());
		});
	}

	IEnumerator StartGame() {
		UnlockManager.instance.Init ();

		yield return new WaitForSeconds (0.12f);

		ModuleManager.Instance.EnterModule (GameConfig.GASceneName (GameConfig.SceneName.Launch), false);
		// The pref holds 1 or 0, so the listener volume is either full or muted.
		AudioListener.volume = PlayerPrefs.GetInt ("audio", 1);
		AudioManager.Instance.bgMusicVolume = bgVolume;
		var loading = Loading.Create ("Home", 0);
		loading.isLaunchLoading = true;
		// Marks this as the launch loading and gives it a 2 s delay.
		loading.delay = 2f;
	}
		 
}
