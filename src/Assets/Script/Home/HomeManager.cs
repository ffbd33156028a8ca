/*
 * Runs the Home page: it fills scene sprites and textures from the shared preload cache, starts
 * preloading in the view and UI controllers, and begins the UI entrance animation once the loading
 * screen is removed. The material texture it swaps in at load is put back in OnDestroy. Update
 * lets Escape open a quit confirmation while no loading screen or confirmation is showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class HomeManager : GamePageManager {

	public static HomeManager Instance;

	public HomeViewController viewController;
	public HomeUIController uiController;

	public GameObject adsShadow;

	[Header("Dynamic Load Transform Texture")]
	public RawImage btnPrivacy;
	public RawImage btnRateus;
	public RawImage btnAudio;
	public RawImage btnAudioSelect;
	public RawImage btnShop;
	public RawImage btnFb;
	#region 预加载额外定义的变量
	[Header("预加载额外定义的变量")]
	public SpriteRenderer m_bg;
	public SpriteRenderer m_safa;
	public RawImage m_t1;
	public RawImage m_t2;
	public RawImage m_btnPlay;
	public Material m_modelMat;

	private Texture m_modelTex;
	#endregion

	void Awake () {
		Instance = this;
		 
	}

	/// <summary>
	/// Scene images are assigned first. Each controller's OnPreloaded handler is attached before
	/// StartPreLoad so its Init still runs if preloading completes during the call.
	/// </summary>
	protected override void Init () {
		LoadSceneImages ();
		 
		viewController.OnPreloaded += delegate() {
			viewController.Init();
		};
		viewController.StartPreLoad();

		uiController.OnPreloaded += delegate() {
			uiController.Init();
		};
		uiController.StartPreLoad();
		 
	}


	protected override void OnLoadingRemoved() {
		ModuleManager.Instance.EnterModule (GameConfig.GASceneName (GameConfig.SceneName.Home), false);
		// Both branches hide the ad shadow and start the UI animation, so the ad-removed flag does
		// not change what happens here.
		if (!PluginManager.Instance.IsAdRemovedByIAP) {
			adsShadow.SetActive (false);
			StartCoroutine (ShowAnim ());
		} else {
			adsShadow.SetActive (false);
			StartCoroutine (ShowAnim ());
		}

		StartCoroutine (OnLoadingRemovedAnim ());

		 
	}

	/// <summary>
	/// After a 0.15 s delay the banner scene index is set to 2.
	/// </summary>
	IEnumerator OnLoadingRemovedAnim() {
		yield return new WaitForSeconds (0.15f);
		PluginManager.Instance.showBannerSceneIdx = 2;
	}

	/// <summary>
	/// Reacts only to interstitial ads: it hides the shadow, detaches itself so it runs once, and
	/// starts the UI animation.
	/// </summary>
	void onAdsRemoveHandler(AdType type) {
		if (type == AdType.AdTypeInterstitialAds) {
			adsShadow.SetActive (false);
			PluginManager.Instance.OnAdsRemoveHandler -= onAdsRemoveHandler;
			StartCoroutine (ShowAnim ());
		}
	}
	void onAdsFailedHandler(AdType type) {
		if (type == AdType.AdTypeInterstitialAds) {
			adsShadow.SetActive (false);
			PluginManager.Instance.OnAdsRemoveHandler -= onAdsRemoveHandler;
			StartCoroutine (ShowAnim ());
		}
	}



	IEnumerator ShowAnim() {
		yield return new WaitForSeconds (0f);
		uiController.ShowUI ();
	}
	 

	void Update() {
		// Checking ConfirmPopUpController.Instance keeps repeated Escape presses from stacking
		// popups. The popup's right button quits the application.
		if (Loading.current == null && Input.GetKeyDown (KeyCode.Escape) && ConfirmPopUpController.Instance == null) {

			var cf = BasePopUp.Show<ConfirmPopUpController> ("ConfirmPopUp");
			cf.SetRightClickCallback(delegate {
				Application.Quit();
			});
		}

	}
	/// <summary>
	/// Every key must exist in the preload dictionaries, or the indexer throws.
	/// </summary>
	private void LoadSceneImages() {
		m_bg.sprite = BasePageManager.loadedSprite ["Home/bg.png"];
		m_safa.sprite = BasePageManager.loadedSprite ["Home/safa_left.png"];

		m_t1.GetComponent<RawImage>().texture = BasePageManager.loadedTexture2D ["Home/ui_title_1.png"];
		m_t2.GetComponent<RawImage>().texture = BasePageManager.loadedTexture2D ["Home/ui_title_2.png"];
		m_btnPlay.GetComponent<RawImage>().texture = BasePageManager.loadedTexture2D ["Home/home_play.png"];

		// The material's own texture is saved before it is overwritten, so OnDestroy can restore
		// it.
		m_modelTex = m_modelMat.mainTexture;
		m_modelMat.mainTexture = BasePageManager.loadedTexture2D ["Home/home_model.png"];

	}

	protected override void OnDestroy() {
		base.OnDestroy ();
		// Restores only when both the saved texture and the material still exist.
		if (m_modelTex && m_modelMat) {
			m_modelMat.mainTexture = m_modelTex;
		}
	}
}
