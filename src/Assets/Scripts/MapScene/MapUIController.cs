/*
 * Map screen buttons: home loads the Home scene, reset asks for confirmation and then resets the
 * map view, shop opens the IapPopup, and the audio toggle mutes sound and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MapUIController : BaseLevelMapUI
{
    public RectTransform m_btnAudio;
    public MoreGameButton m_moreGame;

    public void Init()
    {
        m_moreGame.OnMouseClick.AddListener(() =>
        {
            GameDataManager.Instance.isMoreGameBtnClick = true;
        });
    }

    void Start()
    {
        // A saved "audio" of 1, the default, means sound on, so the toggle is on only when muted.
        // The listener is added after isOn is set, so this first sync does not run the handler.
        int setIsOn = PlayerPrefs.GetInt("audio", 1);
        m_btnAudio.GetComponent<Toggle>().isOn = setIsOn == 0;
        m_btnAudio.GetComponent<Toggle>().onValueChanged.AddListener(OnAudioButtonChange);
    }

    public void OnHomeClick()
    {
        Loading.Create("Home", 1f);
    }

    public void OnResetClick(Transform btn)
    {
        ResetPopupController rp = BasePopUp.Show<ResetPopupController>("ResetPopup", btn);
        rp.OnClickRightEvent.AddListener(() =>
        {
            ((MapViewController)m_mapView).ResetMapState ();
        });
    }

    public void OnShopClick(Transform btn)
    {
        IapPopup ip = BasePopUp.Show<IapPopup>("IapPopup",btn);
    }

    public void OnAudioButtonChange(bool flag)
    {
        GameAudio.Instance.PlayCommonButton();
        m_btnAudio.GetComponent<Toggle>().isOn = flag;
        PlayerPrefs.SetInt("audio", flag ? 0 : 1);
        AudioListener.volume = flag ? 0 : 1;
        PlayerPrefs.Save();
    }

}
