/*
 * Plays the Home screen entrance in four stages, one after another: the model slides in, the logos
 * drop and scale in, the play button spins and grows, and the top and bottom menu buttons slide
 * into place. Init puts every animated element in its hidden start pose, and ShowUI, started by
 * HomeManager, animates them from there. Looping scale tweens keep the logo and play button
 * pulsing. The audio toggle state is stored in PlayerPrefs. Tapping play disables the button,
 * waits 2.5 s, and then loads the map.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class HomeUIController : BaseView {
	
	public Transform leftPeople;
	public Transform rightPeople;
	public RectTransform logo1;
	public RectTransform logo2;
	public RectTransform logo3;
	public RectTransform logo4;
	public RectTransform logo5;
	public RectTransform logo6;
	public RectTransform btnPlay;
	public RectTransform btn_fb;
	public RectTransform btn_privacy;
	public RectTransform btnAudio;
	public RawImage btnAudioSelect;
	public RectTransform btn_rateus;
	public RectTransform btn_shop;
	public RectTransform btn_mg;

	public Transform _btnMoreGame;

	private Vector2 m_logo1Pos;
	private Vector2 m_logo2Pos;
	private float m_yMoreGame;
	public Bone2D.Armature m_modelSk;
	public ParticleSystem logoParticle;
	public ParticleSystem playAppearParticle;
	public ParticleSystem m_sprayParticle;

	/// <summary>
	/// The play button starts at scale zero, turned 180°, and disabled, so it can't be tapped until
	/// ShowPlay re-enables it.
	/// </summary>
	public void Init() {

		btnPlay.transform.localScale = Vector3.zero;
		btnPlay.transform.localRotation = Quaternion.Euler(0, 0, 180);
		btnPlay.GetComponent<Button>().enabled = false;

		btnPlay.localScale = Vector3.zero;
		logo2.localScale = Vector3.zero;

		// Logo1's resting y is saved before it is pushed 400 units up, so ShowLogo can animate it
		// back down to that y.
		m_logo1Pos = new Vector2 (logo1.anchoredPosition.x, logo1.anchoredPosition.y );

		logo1.localPosition = new Vector3 (logo1.localPosition.x, logo1.localPosition.y + 400, 0);

		// The model starts at local x 8, and ShowPeople slides it to 1.16.
		m_modelSk.transform.SetLocalPosX (8);

		if (PluginManager.Instance.IsAdRemovedByIAP) {
			// 56 matches the y that ShowBottomBtn gives btn_mg when ads are removed, so that
			// button doesn't move later.
			float mgY = 56f;
			btn_mg.anchoredPosition = new Vector2 (btn_mg.anchoredPosition.x, mgY);
		}

		_btnMoreGame.GetComponent<MoreGameButton>().OnMouseClick.AddListener(delegate {
			GameDataManager.Instance.isMoreGameBtnClick = true;
		});

	}

	// Use this for initialization
	void Start () {
		// Pref 1 (the default) means sound on. The toggle is on when the pref is 0, so "on" means
		// muted.
		int audio = PlayerPrefs.GetInt ("audio", 1);
		btnAudio.GetComponent<Toggle>().isOn = audio == 0;
		btnAudio.GetComponent<Toggle>().onValueChanged.AddListener (OnAudioChange);


		if (UnlockManager.instance.GetUnlockFullVersion ()) {
			btn_shop.gameObject.SetActive (false);
		}
	}

	//HomeManager调用
	public void ShowUI() {
		StartCoroutine (showAnimation ());
	}
	/// <summary>
	/// Each yield waits for the started coroutine to finish, so the stages never overlap.
	/// </summary>
	IEnumerator showAnimation() {
		yield return  StartCoroutine(ShowPeople ());
		yield return  StartCoroutine(ShowLogo ());
		yield return  StartCoroutine(ShowPlay ());
		yield return  StartCoroutine(ShowMenu ());

	}

	public IEnumerator ShowPeople() {
		yield return new WaitForSeconds (0f);
		yield return m_modelSk.transform.DOLocalMoveX (1.16f, 0.5f).SetEase(Ease.InQuad).WaitForCompletion();

		// PlayModelAnim is looked up by name, so renaming it silently stops the loop. It runs
		// right away and then every 5 s, restarting "newAnimation" from time 0 on layer 0.
		InvokeRepeating ("PlayModelAnim", 0f, 5f);
	}
	private void PlayModelAnim() {
		Animator animator = m_modelSk.GetComponentInChildren <Animator> ();
		animator.Play ("newAnimation", 0, 0);
	}

	void PlaySprayParticle() {
	}

	public IEnumerator ShowLogo() {
		yield return new WaitForSeconds (0f);
		logo1.DOAnchorPosY (m_logo1Pos.y, 1f).SetEase (Ease.InOutBack).OnComplete(() => {
		});
		GameAudio.Instance.PlayVO (1);
		// After logo1 has dropped for 1 s, the particle is placed 1 unit above the logo and logo2
		// grows to full size over 0.4 s.
		yield return new WaitForSeconds (1f);
		logoParticle.transform.position = new Vector3(logo1.position.x, logo1.position.y + 1, logo1.position.z);
		logoParticle.Play ();
		logo2.DOScale (1, 0.4f);
		HomeManager.Instance.togetherParticle.transform.position = logo1.position;
		HomeManager.Instance.togetherParticle.Play ();


		yield return new WaitForSeconds (0.8f);
		// Completing any leftover scale tween before the pulse keeps the two tweens from fighting.
		// The pulse then loops forever: 1→1.1 over 2 s, then back to 1 over 2 s.
		logo2.DOKill (true);
		Sequence seq = DOTween.Sequence ();
		seq.Append (logo2.DOScale (1.1f, 2f));
		seq.Append (logo2.DOScale (1f, 2f));
		seq.Play ().SetLoops (-1);
	}

	public IEnumerator ShowPlay() {
		yield return new WaitForSeconds (0f);

		btnPlay.transform.DOLocalRotate (Vector3.zero, 0.4f).SetEase (Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("Sound/play2", 1f, 0);
		// The rotation (0.4 s) ends before the scale (0.5 s), so waiting on the scale covers both.
		yield return btnPlay.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).WaitForCompletion ();
		playAppearParticle.transform.position = btnPlay.position;
		playAppearParticle.Play ();

		btnPlay.GetComponent<Button>().enabled = true;
		Sequence seq = DOTween.Sequence ();
		seq.Append (btnPlay.DOScale (1.1f, 1f));
		seq.Append (btnPlay.DOScale (1f, 1f));
		seq.Play ().SetLoops (-1);

	}

	public IEnumerator ShowMenu() {
		yield return new WaitForSeconds (0f);

		btn_fb.DOAnchorPosY (-40, 0.5f).SetEase (Ease.InOutBack);
		btn_privacy.DOAnchorPosY (-27, 0.5f).SetEase (Ease.InOutBack);
		btnAudio.DOAnchorPosY ( -45, 0.5f).SetEase (Ease.InOutBack);

		ShowBottomBtn ();
	}

	public void ShowBottomBtn() {
		// The names are crossed: mgY positions rateus and shop, and otherY positions the
		// more-games button. With ads removed, the values drop from 170/160 to 66/56 and the test
		// banner is hidden.
		float mgY = 170f;
		float otherY = 160f;
		if (PluginManager.Instance.IsAdRemovedByIAP) {
			mgY = 66f;
			otherY = 56f;
			BannetTestController.Instance.hide ();
		}
		if (UnlockManager.instance.GetUnlockFullVersion ()) {
			btn_shop.gameObject.SetActive (false);
		}
		btn_rateus.DOAnchorPosY (mgY, 0.5f).SetEase (Ease.InOutBack);
		btn_shop.DOAnchorPosY (mgY, 0.5f).SetEase (Ease.InOutBack);
		btn_mg.DOAnchorPosY (otherY, 0.5f).SetEase (Ease.InOutBack);
	}

	IEnumerator UpdateMoreGamePos() {
		yield return new WaitForSeconds (0.02f);
		_btnMoreGame.localPosition = _btnMoreGame.localPosition + new Vector3 (0, 0, 0);
		m_yMoreGame = _btnMoreGame.localPosition.y;
		ShowBottomBtn ();
	}

	public void OnAudioButtonClick() {
		GameAudio.Instance.PlayCommonButton ();
	}

	/// <summary>
	/// Stores 0 when muted and 1 when sound is on, and sets listener volume to match. LaunchManager
	/// reads the same key at startup.
	/// </summary>
	void OnAudioChange(bool flag) {
		btnAudio.GetComponent<Toggle> ().isOn = flag;
		PlayerPrefs.SetInt ("audio", flag ? 0 : 1);
		AudioListener.volume = flag ? 0 : 1;
		PlayerPrefs.Save ();
	}
	public void OnPlayButton() {
		// Disabling the button blocks repeat taps during the 2.5 s before Map loads.
		btnPlay.GetComponent<Button>().enabled = false;
		StartCoroutine (PlayAnim ());
	}

	IEnumerator PlayAnim() {
		AudioManager.Instance.PlaySoundEffect ("Sound/button_play", 1f, 0f);
		yield return new WaitForSeconds (0.25f);
		GameAudio.Instance.PlayVO (2);
		btnPlay.GetComponentInChildren<Particle2DUGUI> ().Play ();
		yield return new WaitForSeconds (2.25f);
		GameDataManager.Instance.isHomeToMap = true;
		Loading.Create ("Map", 0);
	}

	public void OnFacebookClick() {
		GameAudio.Instance.PlayCommonButton ();
		StartCoroutine (OpenURL(GameConfig.FBLink));
	}

	public void OnPrivacyClick() {
		GameAudio.Instance.PlayCommonButton ();
		StartCoroutine (OpenURL(GameConfig.PrivacyLink));
	}

	/// <summary>
	/// Opens the URL 0.25 s after the click sound starts.
	/// </summary>
	IEnumerator OpenURL(string url) {
		yield return new WaitForSeconds (0.25f);
		Application.OpenURL (url);

	}

	public void OnClickRateus() {
		GameAudio.Instance.PlayCommonButton ();

		BasePopUp.Show<RateUsPopUp> ("RateUsPopUp", btn_rateus.transform);

	}

	public void OnTestClick() {
	}

	public void OnClickShop() {
		GameAudio.Instance.PlayCommonButton ();

		var iap = BasePopUp.Show<IapPopup> ("IapPopup", btn_shop.transform);
		iap.onCloseEvent.AddListener (delegate {
			// The bottom buttons are laid out again after the shop closes, so a purchase made
			// there can lower them and hide the shop button.
			this.ShowBottomBtn();
		});
	}
}
