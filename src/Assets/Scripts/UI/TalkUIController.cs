/*
 * Drives three speech bubbles (left speaker, right speaker, narration). Each Show call puts the
 * text from dialogs[1] in a bubble, pops its background and text in with an OutBack scale tween,
 * and plays the audio named by dialogs[0]. It returns a WaitForSeconds sized to the text length,
 * so a coroutine can yield on it before the next line. m_currPersion records the bubble on screen:
 * a change of speaker goes through Reset and pops in from zero, while another line from the same
 * speaker only swaps the text. Hide shrinks whatever is active and clears the speaker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 说话气泡(左边/右边)
/// </summary>
public class TalkUIController : MonoBehaviour
{
    /// <summary>
    /// Which bubble is on screen; None makes the next Show call Reset and start the pop from zero
    /// scale.
    /// </summary>
    private enum Person
    {
        None,
        Left,
        Right,
        Narration
    }

    public RectTransform leftBg;
    public RectTransform leftTxt;
    public RectTransform rightBg;
    public RectTransform rightTxt;
    public RectTransform narrationBg;
    public RectTransform narrationTxt;  //旁白

    /// <summary>
    /// Captured in Awake before any tween moves them; the Show overloads without a position pass
    /// these.
    /// </summary>
    private Vector3 leftDefaultPos;
    private Vector3 rightDefaultPos;
    private Vector3 narrationDefaultPos;

    /// <summary>
    /// A 28-character line gives 28 / 14 = 2 seconds of wait.
    /// </summary>
    float charsPerSecond = 14f;                         //每秒 打印 14 个字
    Person m_currPersion = Person.None;
    private string m_currentSound;
    private float m_btnNextSc;

    private void Awake()
    {
        leftDefaultPos = leftBg.transform.localPosition;
        rightDefaultPos = rightBg.transform.localPosition;
        narrationDefaultPos = narrationBg.transform.localPosition;
        // Starts with every bubble hidden and no speaker, so the first Show pops in from zero.
        Reset();
    }

    public void Reset()
    {
        // Hide disables the component, and this turns it back on.
        enabled = true;

        // Kills without completing, so no OnComplete from a running Hide can later deactivate text
        // that is shown after this reset.
        leftBg.DOKill();
        leftTxt.DOKill();
        rightBg.DOKill();
        rightTxt.DOKill();
        narrationBg.DOKill();
        narrationTxt.DOKill();

        leftBg.gameObject.SetActive(false);
        leftTxt.gameObject.SetActive(false);
        rightBg.gameObject.SetActive(false);
        rightTxt.gameObject.SetActive(false);
        narrationBg.gameObject.SetActive(false);
        narrationTxt.gameObject.SetActive(false);
        m_currPersion = Person.None;
    }

    /// <summary>
    /// 停止播放当前气泡声音
    /// </summary>
    public void StopSound()
    {
        // Stops only the clip recorded by the latest Show call; before any Show it does nothing.
        if (!string.IsNullOrEmpty(m_currentSound))
        {
            AudioManager.Instance.StopMusicByPath(m_currentSound);
        }
    }

    /// <summary>
    /// Gives the wait time without showing anything and without the one-second floor, so an empty
    /// text yields WaitForSeconds(0).
    /// </summary>
    public WaitForSeconds Show(string[] dialogs)
    {
        string text = dialogs[1];
        string name = dialogs[0];
        float time = text.Length / charsPerSecond;
        return new WaitForSeconds(time);
    }

    /// <summary>
    /// 左边
    /// </summary>
    /// <param name="dialogs"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public WaitForSeconds ShowLeft(string[] dialogs, Vector3 pos)
    {
        // dialogs needs at least two entries, [0] the sound name that StopSound also uses and [1]
        // the text; fewer throws IndexOutOfRangeException.
        string name = dialogs[0];
        string text = dialogs[1];
        float time = text.Length / charsPerSecond;
        // A one-second floor applies: a 7-character line gives 0.5 s, which is raised to 1.
        if (time < 1)
        {
            time = 1;
        }
        m_currentSound = name;
        // A different speaker, or none after Hide, clears every bubble first; the same speaker
        // keeps its bubble up.
        if (m_currPersion != Person.Left)
        {
            Reset();
        }

        leftBg.gameObject.SetActive(true);
        if (m_currPersion != Person.Left)
        {
            // Zero scale is set only on a fresh show, so the tween pops the bubble in; a repeated
            // speaker's tween continues from the current scale.
            leftBg.localScale = Vector3.zero;
        }

        leftTxt.gameObject.SetActive(true);
        if (m_currPersion != Person.Left)
        {
            leftTxt.localScale = Vector3.zero;
        }
        leftTxt.GetComponent<Text>().text = text;
        // Dropping any unfinished tween without completing it lets the new one start from wherever
        // the scale was left.
        leftBg.DOKill(false);
        // Negative x mirrors the left background horizontally, while its text goes to positive
        // scale and reads normally.
        leftBg.DOScale(new Vector3(-1, 1, 1), 0.5f).SetEase(Ease.OutBack);      //缩放

        leftTxt.DOKill(false);
        leftTxt.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack);

        AudioManager.Instance.PlayMusic(name);              //文本对应的声音

        // Set last, so every check above compared against the previous speaker.
        m_currPersion = Person.Left;
        return new WaitForSeconds(time);
    }

    /// <summary>
    /// 左边
    /// </summary>
    /// <param name="dialogs"></param>
    /// <returns></returns>
    public WaitForSeconds ShowLeft(string[] dialogs)
    {
        return ShowLeft(dialogs, rightDefaultPos);
    }

    /// <summary>
    /// 右边
    /// </summary>
    /// <param name="dialogs"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public WaitForSeconds ShowRight(string[] dialogs, Vector3 pos)
    {
        string name = dialogs[0];
        string text = dialogs[1];
        
        float time = text.Length / charsPerSecond;
        if (time < 1)
        {
            time = 1;
        }
        m_currentSound = name;
        if (m_currPersion != Person.Right)
        {
            // Same clear-on-speaker-change rule as the left bubble, so only one bubble is ever
            // active after a Show.
            Reset();
        }

        rightBg.gameObject.SetActive(true);
        if (m_currPersion != Person.Right)
        {
            rightBg.localScale = Vector3.zero;
        }

        rightTxt.gameObject.SetActive(true);
        if (m_currPersion != Person.Right)
        {
            rightTxt.localScale = Vector3.zero;
        }
        rightTxt.GetComponent<Text>().text = text;
        rightBg.DOKill(false);
        rightBg.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack);      //缩放

        rightTxt.DOKill(false);
        // The text grows over 0.55 s, slightly behind its background's 0.5 s.
        rightTxt.DOScale(new Vector3(1, 1, 1), 0.55f).SetEase(Ease.OutBack);

        AudioManager.Instance.PlayMusic(name);              //文本对应的声音

        m_currPersion = Person.Right;
        return new WaitForSeconds(time);
    }

    /// <summary>
    ///  右边
    /// </summary>
    /// <param name="dialogs"></param>
    /// <returns></returns>
    public WaitForSeconds ShowRight(string[] dialogs)
    {
        return ShowRight(dialogs, rightDefaultPos);
    }

    /// <summary>
    /// 旁白
    /// </summary>
    /// <param name="dialogs"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public WaitForSeconds ShowNarration(string[] dialogs, Vector3 pos, bool flip = false)
    {
        string name = dialogs[0];
        string text = dialogs[1];
        float time = text.Length / charsPerSecond;
        if (time < 1)
        {
            time = 1;
        }
        m_currentSound = name;
        if (m_currPersion != Person.Narration)
        {
            Reset();
        }

        narrationBg.gameObject.SetActive(true);
        if (m_currPersion != Person.Narration)
        {
            narrationBg.localScale = Vector3.zero;
        }

        narrationTxt.gameObject.SetActive(true);
        if (m_currPersion != Person.Narration)
        {
            narrationTxt.localScale = Vector3.zero;
        }
        narrationTxt.GetComponent<Text>().text = text;
        narrationBg.DOKill(false);
        if (flip)
        {
            // flip gives the narration background the same horizontal mirror the left bubble uses.
            narrationBg.DOScale(new Vector3(-1, 1, 1), 0.5f).SetEase(Ease.OutBack);      //缩放
        }
        else
        {
            narrationBg.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack);      //缩放
        }

        narrationTxt.DOKill(false);
        narrationTxt.DOScale(new Vector3(1, 1, 1), 0.55f).SetEase(Ease.OutBack);

        AudioManager.Instance.PlayMusic(name);              //文本对应的声音

        m_currPersion = Person.Narration;
        return new WaitForSeconds(time);
    }

    /// <summary>
    /// 旁白
    /// </summary>
    /// <param name="dialogs"></param>
    /// <returns></returns>
    public WaitForSeconds ShowNarration(string[] dialogs)
    {
        // Goes to the Vector3 overload with flip false; a call with only dialogs resolves to this
        // overload rather than the bool one, because C# prefers the candidate that needs no
        // default argument.
        return ShowNarration(dialogs, narrationDefaultPos);
    }

    /// <summary>
    /// 旁白
    /// </summary>
    /// <param name="dialogs"></param>
    /// <param name="flip"></param>
    /// <returns></returns>
    public WaitForSeconds ShowNarration(string[] dialogs, bool flip = false)
    {
        return ShowNarration(dialogs, narrationDefaultPos, flip);
    }

    /// <summary>
    /// 隐藏 说人时气泡
    /// </summary>
    public void Hide()
    {
        // Turned back on by Reset, which the next Show always calls because the speaker is cleared
        // below.
        enabled = false;

        if (rightTxt.gameObject.activeSelf)
        {
            rightTxt.DOKill(false);
            // Text shrinks over 0.5 s and is deactivated when done.
            rightTxt.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
            {
                rightTxt.gameObject.SetActive(false);
            });
        }
        if (leftTxt.gameObject.activeSelf)
        {
            leftTxt.DOKill(false);
            leftTxt.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
            {
                leftTxt.gameObject.SetActive(false);
            });
        }
        if (narrationTxt.gameObject.activeSelf)
        {
            narrationTxt.DOKill(false);
            narrationTxt.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
            {
                narrationTxt.gameObject.SetActive(false);
            });
        }


        if (rightBg.gameObject.activeSelf)
        {
            // Backgrounds only shrink to zero over 0.55 s and stay active until the next Reset
            // deactivates them.
            rightBg.DOKill(false);
            rightBg.DOScale(0, 0.55f).SetEase(Ease.InBack);
        }
        if (leftBg.gameObject.activeSelf)
        {
            leftBg.DOKill(false);
            leftBg.DOScale(0, 0.55f).SetEase(Ease.InBack);
        }

        if (narrationBg.gameObject.activeSelf)
        {
            narrationBg.DOKill(false);
            narrationBg.DOScale(0, 0.55f).SetEase(Ease.InBack);
        }
        // If a Show comes before these shrink tweens end, its Reset kills them, so the new bubble
        // is not hidden.
        m_currPersion = Person.None;
    }
}
