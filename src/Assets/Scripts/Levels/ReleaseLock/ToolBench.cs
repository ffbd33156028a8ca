/*
 * Slides a tool panel in and out with DOTween. Show shifts every tool left by m_moveOffset,
 * activates the panel and starts ShowAnim. ShowAnim slides the panel to x 0 and then returns each
 * tool right by the same offset at 0.1 s intervals, while BlockLayer blocks input. Hide slides the
 * panel to -m_moveOffset and deactivates it. m_finishCount counts tools without a FinishTick
 * child, and Reset zeroes it and destroys those children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ToolBench : MonoBehaviour
{
    // tool ui
    public Transform[] m_toolTransforms;

    public int m_finishCount;

    public float m_moveOffset = 200;

    void Awake()
    {
    }

    /// <summary>
    /// Show ToolsBench with animation.
    /// </summary>
    public void Show()
    {
        BlockLayer.Show("BlockLayer2");
        gameObject.SetActive(true);

        for (int i = 0; i < m_toolTransforms.Length; i++)
        {
            // Tools start m_moveOffset to the left so the later tween returns them; with offset
            // 200, a tool at x 50 starts at -150 and ends at 50.
            RectTransform tf = m_toolTransforms[i] as RectTransform;
            Vector2 pos = tf.anchoredPosition;
            pos.x -= m_moveOffset;
            tf.anchoredPosition = pos;
        }

        StartCoroutine(ShowAnim());
    }

    /// <summary>
    /// Show animation.
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAnim()
    {
        yield return new WaitForSeconds(0.4f);

        PlayShowSound();

        // Waiting for completion means the tools only start moving once the panel has arrived.
        yield return this.transform.GetComponent<RectTransform>().DOAnchorPosX(0, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < m_toolTransforms.Length; i++)
        {
            RectTransform child = m_toolTransforms[i] as RectTransform;

            child.DOAnchorPosX(child.anchoredPosition.x + m_moveOffset, 0.25f).SetEase(Ease.OutBack);
            PlayShowToolSound();

            yield return new WaitForSeconds(0.1f);
        }

        // Input unblocks after the last tool starts: with three tools, 0.4 + 0.4 + 0.05 + 3 × 0.1
        // = 1.15 s after Show.
        BlockLayer.Remove();
    }

    /// <summary>
    /// Hide ToolsBench with animation.
    /// </summary>
    public void Hide()
    {
        // stop all animation
        transform.DOKill();

        AudioManager.Instance.PlaySoundEffect("UI/rope_swing");
        this.transform.GetComponent<RectTransform>().DOAnchorPosX(-m_moveOffset, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void ShowToolFinishTick(Transform tf)
    {
        string toolFinishTickName = "FinishTick";

        // A tool that already has a FinishTick child is not counted again.
        if(tf.Find(toolFinishTickName))
        {
            return;
        }

        m_finishCount++;
    }

    public void Reset()
    {
        m_finishCount = 0;

        for (int i = 0; i < m_toolTransforms.Length; i++)
        {
            RectTransform tf = m_toolTransforms[i] as RectTransform;
            Transform finishTickTf = tf.Find("FinishTick");

            if (finishTickTf != null)
            {
                Destroy(finishTickTf.gameObject);
            }
        }
    }

    private void PlayShowSound()
    {
        AudioManager.Instance.PlaySoundEffect("Sound/sidebar", 1f, 0f);
    }

    private void PlayShowToolSound()
    {
        AudioManager.Instance.PlaySoundEffect("Sound/swish3", 1f, 0f);
    }
}
