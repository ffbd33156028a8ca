/*
    Popup game of lv3: beauty point massage
*/
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Lv3OilPopupGameController : BasePopupGame {
    
    public Transform m_touch;
    public Transform[] m_pos;
    public ProgressBar m_progress;
        
    private int m_randomIndex;
    private int m_finishCount;
    /// <summary>
    /// Taps needed to fill the bar; progress is m_finishCount / 20, so five taps show 0.25.
    /// </summary>
    private int m_finishAmount = 20;
    private bool m_finish;
    
    public Transform m_handTip;
    
    public UnityEngine.UI.Image m_bg;
    
    protected override void InitGame() {
        m_bg.sprite = loadedSprite["Lv3/popup/bg.png"];
        // Places the touch target at its first random slot before play starts.
        RandomPos();
    }
    
    protected override void StartGame() {
        GameAudio.Instance.PlayVO(29);
        StartCoroutine(StartTip());
    }
    
    /// <summary>
    /// Input stays blocked for the 1.5 seconds the hand tip blinks twice (0.25 + 0.5 + 0.25 + 0.5).
    /// </summary>
    IEnumerator StartTip() {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.25f);
        m_handTip.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        m_handTip.gameObject.SetActive(false);
        yield return new WaitForSeconds(.25f);
        m_handTip.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        m_handTip.gameObject.SetActive(false);
        BlockLayer.Remove();
    }
    
    private void RandomPos() {
        // One index is drawn from the range bounded by 0 and the last slot of m_pos, and the
        // target jumps to that slot's local position.
        m_randomIndex = NumberKit.GetNRandomFromZone(1, 0, m_pos.Length - 1)[0];
        m_touch.localPosition = m_pos[m_randomIndex].localPosition;
    }
    
    public void OnTouchFiniger() {
        // Once m_finish is set, later taps start no new animation.
        if (m_finish) return;
        StartCoroutine(TouchFingerAnim());
    }
    
    IEnumerator TouchFingerAnim() {
        BlockLayer.Show("BlockLayer2");
        GameAudio.Instance.PlayTouchButton();
        yield return new WaitForSeconds(0.5f);
        // The count rises only after the half-second delay, while the block layer is up.
        ++m_finishCount;
        m_progress.progress = (float)m_finishCount / (float)m_finishAmount;
        if (CheckIsFinish()) {
            FinishAll();
        }
        else {
            RandomPos();
        }
        BlockLayer.Remove();
    }
    
    private bool CheckIsFinish() {
        if (m_finishCount >= m_finishAmount) {
            m_finish = true;
            // Turning off UITouchScale stops the target's touch feedback after the twentieth tap.
            m_touch.GetComponent<UITouchScale>().enabled = false;
            return true;
        }
        return false;
    }
    
    private void FinishAll() {
        Debug.Log("####  finish all  ####");
        BaseSalonManager.Instance.ShowFullParticle();
        // Completes with true, which the close delegate set in Lv3ViewController takes as success.
        StartCoroutine(Complete(true));
    }
}
