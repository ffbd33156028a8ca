/*
 * Drives the in-game menu buttons (skip, camera, map, switch and finish). Each group can slide in
 * or out with DOTween tweens, run from coroutines after an optional delay, or be snapped into
 * place without animation. Init records the buttons' resting local positions, and the Set...Active
 * methods restore those positions, so Init must run first. Click handlers raise the public events
 * for listeners and then open popups or load scenes through Loading.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class MenuController : BaseView {
	/// <summary>
	/// ボタン押す
	/// </summary>
	public RawImage btnCamera;
	public RawImage btnMap;
	public RawImage btnSwitch;
	public RawImage btnFinish;
	public Transform btnSkip;
	private Vector3 skipPos; 
	private Vector3 cameraPos;
	private Vector3 mapPos;
	private Vector3 switchPos;
	public event Action OnClickSkipAction;
	public event Action OnClickCameraAction;
	public event Action OnClickMapAction;
	public bool skipValid = true;
	/// <summary>
	/// ポップアップフラグ
	/// </summary>
	public bool pauseDialog = false;
	void Start () {
	}
	
	void Update () {
	}

    public void Init()
    {
        // Unity's implicit bool check skips buttons that are not assigned, so their saved position
        // stays at Vector3.zero.
        if(btnSkip)
            skipPos = btnSkip.transform.localPosition;
        if(btnCamera)
            cameraPos = btnCamera.transform.localPosition;
        if(btnMap)
            mapPos = btnMap.transform.localPosition;
        if(btnSwitch)
            switchPos = btnSwitch.transform.localPosition;
    }

    /// <summary>
    /// Skip表示アニメ
    /// </summary>
    /// <param name="delay"></param>
	public void ShowSkip(float delay = 0f){
		// Each call starts its own coroutine, so two quick calls run two overlapping slide-ins.
		StartCoroutine (ShowSkipAnim (delay));
	}
	IEnumerator ShowSkipAnim(float delay){
		yield return new WaitForSeconds (delay);
		btnSkip.gameObject.SetActive (true);
		// Slides to anchored x -97 with an overshooting ease and turns on the Animator of the
		// child named "Img".
		btnSkip.GetComponent<RectTransform>().DOAnchorPosX (-97, 0.3f).SetEase(Ease.OutBack);
		btnSkip.Find ("Img").GetComponent<Animator> ().enabled = true;
	}

	public void ChangeSkipImage(){
	}

    /// <summary>
    /// Skip非表示アニメ
    /// </summary>
    /// <param name="delay"></param>
	public void HideSkip(float delay=0f){
        StartCoroutine(HideSkipAnim(delay));
	}
	IEnumerator HideSkipAnim(float delay){
		yield return new WaitForSeconds (delay);
		// Stops any tween still running on the button, such as a show in progress, so it cannot
		// fight the slide-out.
		btnSkip.DOKill();
		btnSkip.Find ("Img").GetComponent<Animator> ().enabled = false;
		// Waits for the slide to x 521 to finish before deactivating, so the button stays visible
		// while it moves away.
		yield return btnSkip.GetComponent<RectTransform>().DOAnchorPosX(521, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
        btnSkip.gameObject.SetActive(false);
	}

    /// <summary>
    /// Skip表示非表示 アニメなし
    /// </summary>
    /// <param name="show"></param>
	public void SetSkipActive(bool show){
		// 表示
		if(show){
			btnSkip.gameObject.SetActive(true);
			btnSkip.Find ("Img").GetComponent<Animator> ().enabled = true;
			// Snaps to local x 280, keeping the y recorded in Init, with z set to 1.
			btnSkip.transform.localPosition = new Vector3(280,skipPos.y,1);
		}
		// 非表示
		else{
			btnSkip.DOKill();
			btnSkip.Find ("Img").GetComponent<Animator> ().enabled = false;
			btnSkip.gameObject.SetActive(false);
			// Puts the button back at the position saved by Init for the next show.
			btnSkip.transform.localPosition = skipPos;
		}
	}

    /// <summary>
    /// カメラボタン・ワープドボタン表示アニメ
    /// </summary>
    /// <param name="delay"></param>
	public void ShowNormalMenu(float delay=0f){
		StartCoroutine (ShowNormalMenuAnim (delay));
	}
	IEnumerator ShowNormalMenuAnim(float delay){
		yield return new WaitForSeconds (delay);
		btnCamera.gameObject.SetActive (true);
		btnMap.gameObject.SetActive (true);
		// Both buttons end at anchored y -49, and the map button arrives 0.05 s after the camera
		// button.
		btnCamera.GetComponent<RectTransform>().DOAnchorPosY (-49, 0.3f).SetEase(Ease.OutBack);
		btnMap.GetComponent<RectTransform>().DOAnchorPosY (-49, 0.35f).SetEase(Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("Sound/swish3", 1f, 0.2f);
		// Free mode shows the map button and hides finish, Level mode does the reverse, and any
		// other mode leaves both unchanged.
		switch (GameState.Instance.GetMode ()) {
		case GameState.Mode.Free:
			btnMap.gameObject.SetActive (true);
			btnFinish.gameObject.SetActive (false);
			break;
		case GameState.Mode.Level:
			btnMap.gameObject.SetActive (false);
			btnFinish.gameObject.SetActive (true);
			break;
		}
	}

    /// <summary>
    /// カメラボタン・ワープドボタン非表示アニメ
    /// </summary>
    /// <param name="delay"></param>
	public void HideNormalMenu(float delay = 0f){
		StartCoroutine (HideNormalMenuAnim (delay));
	}
	IEnumerator HideNormalMenuAnim(float delay){
		yield return new WaitForSeconds (delay);
		// Only the map tween is awaited. Both tweens last 0.3 s, so the camera finishes at the
		// same time before both are deactivated.
		btnCamera.GetComponent<RectTransform>().DOAnchorPosY (60, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		yield return btnMap.GetComponent<RectTransform>().DOAnchorPosY (60, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
		btnCamera.gameObject.SetActive (false);
		btnMap.gameObject.SetActive (false);
		AudioManager.Instance.PlaySoundEffect ("Sound/swish3", 1f, 0.2f);
	}

    /// <summary>
    /// カメラボタン・ワープドボタン表示非表示  アニメなし
    /// </summary>
    /// <param name="show"></param>
	public void SetNormalMenuActive(bool show){
		if(show){
			btnCamera.gameObject.SetActive (true);
			btnMap.gameObject.SetActive (true);
			// anchoredPosition is a Vector2, so the z of 1 is dropped and only x and y are used.
			btnCamera.GetComponent<RectTransform>().anchoredPosition = new Vector3(cameraPos.x, -49, 1);
			btnMap.GetComponent<RectTransform>().anchoredPosition = new Vector3(mapPos.x, -49, 1);
		}
		else{
			btnCamera.gameObject.SetActive (false);
			btnMap.gameObject.SetActive (false);
			// Resets to the Init positions, so a later animated show starts from there.
			btnCamera.transform.localPosition = cameraPos;
			btnMap.transform.localPosition = mapPos;

		}
	}

    /// <summary>
    /// スイッチボタン表示非表示アニメなし
    /// </summary>
    /// <param name="show"></param>
	public void SetSwitchMenuActive(bool show){
		// Always resets to the Init position first. When shown, x is then set to anchored -50, the
		// same end point as the animated show.
		btnSwitch.gameObject.SetActive (show);
		btnSwitch.transform.localPosition = switchPos;
		if(show){
			RectTransform rt = btnSwitch.GetComponent<RectTransform> ();
			rt.anchoredPosition = new Vector2 (-50, rt.anchoredPosition.y);
		}
	}

    /// <summary>
    /// スイッチボタン表示アニメ
    /// </summary>
    /// <param name="delay"></param>
	public void ShowSwitchMenu(float delay=0f){
		StartCoroutine (ShowSwitchMenuAnim (delay));
	}
	IEnumerator ShowSwitchMenuAnim(float delay){
		yield return new WaitForSeconds (delay);
		btnSwitch.gameObject.SetActive (true);
		btnSwitch.GetComponent<RectTransform> ().DOAnchorPosX(-50,0.3f).SetEase(Ease.OutBack);
	}

    /// <summary>
    /// Skipボタンボタン処理
    /// </summary>
	public void OnClickSkip(){
		// While skipValid is false, clicks are ignored and the event is not raised.
		if(!skipValid){
			return;
		}
		if(OnClickSkipAction != null){
			OnClickSkipAction();
		}
	}

    /// <summary>
    /// カメラボタン押す
    /// </summary>
	public void OnClickCamera(){
		if(OnClickCameraAction != null){
			OnClickCameraAction();
		}
		// Runs after listeners have been notified, and passes the camera button's transform to the
		// popup.
		BasePopUp.Show<PhotoPopUp> ("PhotoPopUp", btnCamera.transform);
	}

    /// <summary>
    /// ゴールボタン押す
    /// </summary>
    public void OnClickFinish(){
        Loading.Create("Map", 1f);
	}

    /// <summary>
    /// マップボタン押す
    /// </summary>
    public void OnClickMap() {
		// In the TestEntry test setting, the TestEntry scene loads directly and no leave popup is
		// shown.
		if(GameConfig.sceneStepTest == GameConfig.SceneStepTest.TestEntry){
			SceneManager.LoadSceneAsync("TestEntry",LoadSceneMode.Single);
			return;
		}

        LeavePagePopupController pop = BasePopUp.Show<LeavePagePopupController>("LeavePagePopup", null);
		// The map scene loads only when the popup's left button is clicked.
		pop.SetLeftClickCallback(()=>{
            Loading.Create("Map", 1f);
		});
    }

    /// <summary>
    /// ゲームメニューボタン押す
    /// </summary>
    public void OnClickToHome() {
        Loading.Create("SelectMode", 1f);
    }

    /// <summary>
    /// 建物画面ボタン押す
    /// </summary>
    public void OnClickToCityScene() { 
    }

	public void ShowFinishButton()
	{
		// Looks the button up by the child name "Btn_finish". This local variable hides the
		// btnFinish field.
		Transform btnFinish = TransformKit.findChild(transform, "Btn_finish");
		// Runs only when the button is inactive, so repeat calls don't replay the sound, particles
		// or jump.
		if (btnFinish && !btnFinish.gameObject.activeSelf)
		{
			btnFinish.gameObject.SetActive(true);
			AudioManager.Instance.PlaySoundEffect ("UI/key_unlock", 1f, 0.0f);

			// Creates a particle prefab from Resources as a child centred on the button and
			// destroys it after 3 s.
			Transform t = GameObject.Instantiate(Resources.Load<Transform>("IconParticle"));
			t.SetParent(btnFinish);
			t.localScale = Vector3.one;
			t.localPosition = Vector3.zero;
			Destroy (t.gameObject, 3f);

			// Jumps in place (zero offset) with power 20, 2 jumps, over 1 s.
			btnFinish.DOLocalJump(btnFinish.localPosition + new Vector3(0,0,0),20f,2,1f).SetEase(Ease.Linear);
		}

		// The home button is hidden on every call, whether or not the finish button was already
		// showing.
		Transform btnHome = TransformKit.findChild(transform, "Btn_home");
		if (btnHome)
		{
			btnHome.gameObject.SetActive(false);
		} 
	}

	public void HideFinishButton()
	{
		Transform btnFinish = TransformKit.findChild(transform, "Btn_finish");
		if (btnFinish)
		{
			btnFinish.gameObject.SetActive(false);
		}
	}
}
