/*
 * Drives the corner menu: a list button that fans out rate, camera, reset, home and shop buttons,
 * plus a more-games button and an audio toggle. Start reads the positions set up in Awake, hides
 * the fanned buttons under the list button and slides the list and audio controls into view.
 * OnClickButton dispatches by button name, and opening or closing the list locks clicks for 0.35 s
 * through m_clickEnable and an Invoke of SetEnableClick. When UnlockManager reports the full
 * version, the shop is hidden and the whole panel drops to y -512. The audio choice persists in
 * PlayerPrefs under "audio".
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A common component that exists in each scene. Display right-up corner button.
/// </summary>
public class TopRightButtonController : MonoBehaviour
{
    /// Singleton of controller
    public static TopRightButtonController Instance;

    /// <summary>
    /// Rate me button
    /// </summary>
    public Image btnRateus;

    /// <summary>
    /// Go home button
    /// </summary>
    public Image btnHome;

    /// <summary>
    /// Reset game button
    /// </summary>
    public Image btnReset;

    /// <summary>
    /// Open shop button
    /// </summary>
    public Image btnShop;

    /// <summary>
    /// Show more games
    /// </summary>
    public Image btnMoregame;

    /// <summary>
    /// Open camera button
    /// </summary>
    public Image btnCamera;

    /// <summary>
    /// Button close sprite
    /// </summary>
    public Sprite btnCloseSprite;

    /// <summary>
    /// Button open sprite
    /// </summary>
    public Sprite btnOpenSprite;

    /// <summary>
    /// Button list rect
    /// </summary>
    public RectTransform btnList;

    /// <summary>
    /// Button audio rect
    /// </summary>
    public RectTransform btnAudio;

    /// <summary>
    /// Position btn list
    /// </summary>
    private Vector2 btnListPos;

    /// <summary>
    /// The list has opened flag;
    /// </summary>
    private bool m_listOpened;

    /// <summary>
    /// List position;
    /// </summary>
    private Vector2 m_listPos;

    /// <summary>
    /// Audio btn position
    /// </summary>
    private Vector2 m_audioPos;

    /// <summary>
    /// Enable click event
    /// </summary>
    private bool m_clickEnable = true;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Set on Awake, so it refers to the last instance that woke.
        Instance = this;

        // Lifts the list button by its own height plus 10 so that Start can slide it down by its
        // height; with height 100 and y -60 it goes to 50 and settles at -50.
        btnList.anchoredPosition = new Vector2(btnList.anchoredPosition.x, btnList.anchoredPosition.y + btnList.rect.height + 10);

        // The fanned buttons start inactive; ShowButtons is what turns them on.
        btnRateus.gameObject.SetActive(false);
        btnHome.gameObject.SetActive(false);
        btnReset.gameObject.SetActive(false);
        btnShop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Start initial
    /// </summary>
    private void Start()
    {
        btnListPos = btnList.anchoredPosition;

        // Targets for the intro slide: each control ends one own height below where it stands now.
        // Audio was not lifted in Awake, so it ends below its placed position.
        m_listPos = new Vector2(btnList.anchoredPosition.x, btnList.anchoredPosition.y - btnList.rect.height);
        m_audioPos = new Vector2(btnAudio.anchoredPosition.x, btnAudio.anchoredPosition.y - btnAudio.rect.height);

        // Hidden buttons collapse to the list button's resting spot, which is also where
        // HideButtons sends them back.
        btnListPos = m_listPos;

        int audioFlag = PlayerPrefs.GetInt("audio", 1);

        // The toggle is on when sound is muted: stored 0 means muted, and the default 1 means
        // sound on. It is set before the listener is added, so the start value does not run
        // OnAudioChange.
        btnAudio.GetComponent<Toggle>().isOn = audioFlag == 0 ? true : false;
        btnAudio.GetComponent<Toggle>().onValueChanged.AddListener(OnAudioChange);

        SetButtonHide();

        // Full version: the shop is hidden and the panel moves at once (duration 0) to y -512.
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            btnShop.gameObject.SetActive(false);
            ((RectTransform)this.transform).DOAnchorPosY(-512, 0).SetEase(Ease.OutCubic);
        }
        

        StartCoroutine(StartAnim());
    }

    IEnumerator StartAnim()
    {
        // The list slides in after 0.25 s and the audio control 0.15 s later, each over 0.5 s.
        yield return new WaitForSeconds(0.25f);
        btnList.DOAnchorPosY(m_listPos.y, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => {
            
        });
        yield return new WaitForSeconds(0.15f);
        btnAudio.DOAnchorPosY(m_audioPos.y, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => {

        });
    }

    /// <summary>
    /// Show buttons. Slide and show buttons with animation
    /// </summary>
    public void ShowButtons()
    {
        // Clicks stay locked for 0.35 s, a little longer than the 0.3 s tweens, so a second tap
        // cannot start the reverse motion mid-animation. SetEnableClick is called by name, so
        // renaming it breaks the unlock.
        m_clickEnable = false;
        Invoke("SetEnableClick", 0.35f);

        btnRateus.gameObject.SetActive(true);
        btnReset.gameObject.SetActive(true);

        if (btnCamera)
        {
            btnCamera.gameObject.SetActive(true);
        }

        btnHome.gameObject.SetActive(true);

        // The shop only appears while the full version is locked.
        if (!UnlockManager.instance.GetUnlockFullVersion())
        {
            btnShop.gameObject.SetActive(true);
        }


        // show all buttons
        btnRateus.rectTransform.DOAnchorPosY(343, 0.3f).SetEase(Ease.OutBack);

        // Rate, camera and reset move only in y, and home and shop only in x, so each keeps the
        // other coordinate of the collapsed position; more-games drops from 350 to 115.
        if (btnCamera)
        {
            btnCamera.rectTransform.DOAnchorPosY(224, 0.3f).SetEase(Ease.OutBack);
        }
        btnMoregame.rectTransform.DOAnchorPosY(115, 0.3f).SetEase(Ease.OutBack);
        btnReset.rectTransform.DOAnchorPosY(228, 0.3f).SetEase(Ease.OutBack);
       
        btnHome.rectTransform.DOAnchorPosX(-216, 0.3f).SetEase(Ease.OutBack);

        if (btnShop)
            btnShop.rectTransform.DOAnchorPosX(-102, 0.3f).SetEase(Ease.OutBack);

        // change button list sprite image
        btnList.GetComponent<Image>().sprite = btnCloseSprite;
        m_listOpened = true;
    }

    /// <summary>
    /// Hide buttons.
    /// </summary>
    public void HideButtons()
    {
        m_clickEnable = false;
        Invoke("SetEnableClick", 0.35f);

        // Each button tweens back to the collapsed position and is deactivated only when its tween
        // completes, so it stays visible while moving.
        btnRateus.rectTransform.DOAnchorPos(btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            btnRateus.gameObject.SetActive(false);
        });

        if (btnCamera)
        {
            btnCamera.rectTransform.DOAnchorPos(btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                btnCamera.gameObject.SetActive(false);
            });
        }

        btnHome.rectTransform.DOAnchorPos(btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            btnHome.gameObject.SetActive(false);
        });

        btnReset.rectTransform.DOAnchorPos(btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            btnReset.gameObject.SetActive(false);
        });

        if(btnShop)
            btnShop.rectTransform.DOAnchorPos(btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                btnShop.gameObject.SetActive(false);
            });

        btnList.GetComponent<Image>().sprite = btnOpenSprite;
        m_listOpened = false;

        // More-games stays active and just returns to y 350, matching SetButtonHide.
        btnMoregame.rectTransform.DOAnchorPosY(350, 0.3f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// Set hide buttons
    /// </summary>
    private void SetButtonHide()
    {
        // Instant variant of HideButtons used at start: same positions and sprite, with no tweens
        // and no click lock.
        btnRateus.rectTransform.anchoredPosition = btnListPos;
        btnRateus.gameObject.SetActive(false);

        if (btnCamera)
        {
            btnCamera.rectTransform.anchoredPosition = btnListPos;
            btnCamera.gameObject.SetActive(false);
        }

        btnHome.rectTransform.anchoredPosition = btnListPos;
        btnHome.gameObject.SetActive(false);

        btnReset.rectTransform.anchoredPosition = btnListPos;
        btnReset.gameObject.SetActive(false);

        // The shop is only moved here; it is already inactive from Awake.
        if (btnShop)
            btnShop.rectTransform.anchoredPosition = btnListPos;

        btnList.GetComponent<Image>().sprite = btnOpenSprite;
        m_listOpened = false;

        btnMoregame.rectTransform.anchoredPosition = new Vector2(btnMoregame.rectTransform.anchoredPosition.x, 350);
    }

    /// <summary>
    /// Set enable click event.
    /// </summary>
    private void SetEnableClick()
    {
        m_clickEnable = true;
    }

    /// <summary>
    /// On click button.
    /// </summary>
    /// <param name="btnName">Button name</param>
    public void OnClickButton(string btnName)
    {
        // Ignored during the click lock or while this component is disabled. btnName must equal a
        // case label below; other names do nothing.
        if (!m_clickEnable || !enabled)
            return;

        switch (btnName)
        {
            // button list open - close
            case "ButtonList":
                // The list button toggles, using m_listOpened to choose show or hide.
                if (m_listOpened)
                    HideButtons();
                else
                    ShowButtons();
                break;

            // button rate me
            case "ButtonRateus":
                BasePopUp.Show<RateUsPopUp>("RateUsPopUp", btnRateus.transform);
                break;

            // button home
            case "ButtonHome":
                Loading.Create("Home", 1.0f);
                break;

            // button reset
            case "ButtonReset":
                ResetGame();
                break;

            case "ButtonCamera":
                // The photo popup prefab is loaded from Resources and parented under the object
                // tagged Canvas. SetParent keeps world position by default, so local position and
                // scale are reset afterwards.
                Transform tfCamera = Instantiate<Transform>(Resources.Load<Transform>("Prefabs/PhotoPopUp"));
                tfCamera.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
                tfCamera.transform.localPosition = Vector3.zero;
                tfCamera.transform.localScale = Vector3.one;
                break;

            case "ButtonMoreGame":
                PluginManager.Instance.moreGame.show(2);
                break;

            case "ButtonIAP":
                IapPopup itemPopup = BasePopUp.Show<IapPopup>("IapPopup", btnShop.transform);
                // After the shop closes, OnShopCloseCallBack checks whether a purchase unlocked
                // the full version.
                itemPopup.onCloseEvent.AddListener(() => {
                    OnShopCloseCallBack();
                });
                break;
        }
    }

    private void OnShopCloseCallBack()
    {
        // Same end state as the unlocked branch of Start, but animated over 0.6 s, and the banner
        // and all ads are removed too.
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            btnShop.gameObject.SetActive(false);
            ((RectTransform)this.transform).DOAnchorPosY(-512, 0.6f).SetEase(Ease.OutCubic);
            BannetTestController.Instance.hide();
            PluginManager.Instance.RemoveAllAds();
        }

        StartCoroutine(delegateShopCallback());
    }

    IEnumerator delegateShopCallback()
    {
        yield return new WaitForSeconds(0.25f);

    }

    /// <summary>
    /// Reset current game.
    /// </summary>
    private void ResetGame()
    {
        ResetPopupController resetPopupController = BasePopUp.Show<ResetPopupController>("ResetPopup", btnReset.transform);
        resetPopupController.onCloseEvent.AddListener(() =>
        {
            
        });
        // Only the confirm (right) button resets: the menu closes, the unlocked map level is reset
        // and the map view clears its progress.
        resetPopupController.OnClickRightEvent.AddListener(() =>
        {
            HideButtons();
            UnlockManager.instance.ResetMapLevel();
            MapManager.Instance.viewController.ResetProgress();
        });
    }

    /// <summary>
    /// handle on audio change value
    /// </summary>
    /// <param name="flag"></param>
    private void OnAudioChange(bool flag)
    {
        AudioManager.Instance.PlaySoundEffect("sound/button");
        btnAudio.GetComponent<Toggle>().isOn = flag;
        // Stores the inverse of the toggle: on (muted) saves 0 and sets volume 0, off saves 1 and
        // volume 1; Save then writes it out immediately.
        PlayerPrefs.SetInt("audio", flag ? 0 : 1);
        AudioListener.volume = flag ? 0 : 1;
        PlayerPrefs.Save();
    }
}
