/*
 * Blinking tip that fades its sprite in and out. OnInit builds a paused DOTween loop, StartAnim
 * restarts it, and StopAnim ends it with a half-second fade-out that deactivates the object.
 */
using DG.Tweening;
using UnityEngine;

public class ToolDotLineTip : BaseTip
{
    Sequence m_animSeq;
    Sequence m_fadeOutSeq;
    void Start()
    {

    }

    void Update()
    {

    }

    public override void OnInit()
    {
        m_animSeq = DOTween.Sequence();
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Color c = sr.color;
        float alpha = c.a;
        c.a = 0;
        sr.color = c;

        m_animSeq.AppendCallback(() =>
        {
            c.a = 0;
            sr.color = c;
        });
        // Each fade lasts 1 / m_speed seconds, so m_speed 2 gives 0.5 s fades. One loop is two
        // fades plus two m_intervalTime pauses, repeated m_times.
        m_animSeq.Append(sr.DOFade(1, 1 / m_speed).SetEase(Ease.Linear));
        m_animSeq.AppendInterval(m_intervalTime);
        m_animSeq.Append(sr.DOFade(0, 1 / m_speed).SetEase(Ease.Linear));
        m_animSeq.AppendInterval(m_intervalTime);
        m_animSeq.SetLoops(m_times);

        m_animSeq.Pause();
    }

    public override void StartAnim()
    {
        // Kills a pending fade-out so it cannot deactivate the tip after it restarts.
        m_fadeOutSeq.Kill();
        m_animSeq.Play();
        m_animSeq.Restart();
    }

    public override void StopAnim()
    {
        m_animSeq.Pause();

        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Sequence fadeOutSeq = DOTween.Sequence();
        fadeOutSeq.SetAutoKill(true);
        fadeOutSeq.Append(sr.DOFade(0, 0.5f).SetEase(Ease.Linear));
        fadeOutSeq.AppendCallback(() =>
        {
            sr.gameObject.SetActive(false);
        });
        fadeOutSeq.Play();
        m_fadeOutSeq = fadeOutSeq;
    }

    public override void StopAnimAndHide()
    {
        StopAnim();
        // The 0.5 s delay matches the length of the fade-out.
        Destroy(gameObject, 0.5f);
    }

    public override void HideTip()
    {
        m_animSeq.Pause();
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.gameObject.SetActive(false);
    }
}
