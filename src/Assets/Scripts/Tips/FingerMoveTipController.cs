/*
 * Shows a looping finger hint that travels from a start point to an end point. Positions default
 * to the finger's own position and m_endPosTF unless set before the first Show; the value
 * (-999,-999,-999) marks them unset. Show and Show2 share one cached DOTween sequence. Show moves
 * one way and hides the finger; Show2 goes out and back. The sequence is built on the first call
 * and reused until it completes, is cleared or is hidden.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class FingerMoveTipController : MonoBehaviour
{
    public Transform m_fingerTip;
    public Transform m_endPosTF;

    private Sequence m_fingerTipSeq;

    private Vector3 m_startPos = initVector3;
    private Vector3 m_endPos = initVector3;

    static Vector3 initVector3 = new Vector3(-999, -999, -999);

    void Awake()
    {
        // Starts hidden until Show or Show2 activates it.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Destroy()
    {
        Close();
    }

    public void SetStartPosition(Vector3 pos)
    {
        m_startPos = pos;
    }

    public void SetEndPosition(Vector3 pos)
    {
        m_endPos = pos;
    }

    public void Show(int loop = -1)
    {
        if (null == m_fingerTip)
        {
            return;
        }
        if (initVector3 == m_startPos)
        {
            m_startPos = m_fingerTip.position;
        }
        if (initVector3 == m_endPos)
        {
            m_endPos = m_endPosTF.position;
        }
        gameObject.SetActive(true);
        // A sequence already built by either Show or Show2 is replayed as it is. Its DOMove
        // targets stay those from build time, while the start callback reads m_startPos on each
        // loop.
        if (null == m_fingerTipSeq)
        {
            m_fingerTipSeq = DOTween.Sequence();
            m_fingerTipSeq.AppendCallback(() =>
            {
                m_fingerTip.gameObject.SetActive(true);
                m_fingerTip.position = m_startPos;
            });
            m_fingerTipSeq.AppendInterval(0.5f);
            m_fingerTipSeq.Append(m_fingerTip.DOMove(m_endPos, 1f));
            m_fingerTipSeq.AppendCallback(() =>
            {
                m_fingerTip.gameObject.SetActive(false);
            });
        }
        // A loop count of -1 repeats forever in DOTween. With a finite count, OnComplete drops the
        // reference so the next call builds a fresh sequence.
        m_fingerTipSeq.Play().SetLoops(loop).OnComplete(() =>
        {
            m_fingerTipSeq = null;
        });
    }

    public void Show2(int loop = -1)
    {
        if (null == m_fingerTip)
        {
            return;
        }
        if (initVector3 == m_startPos)
        {
            m_startPos = m_fingerTip.position;
        }
        if (initVector3 == m_endPos)
        {
            m_endPos = m_endPosTF.position;
        }
        gameObject.SetActive(true);
        if (null == m_fingerTipSeq)
        {
            m_fingerTipSeq = DOTween.Sequence();
            m_fingerTipSeq.AppendCallback(() =>
            {
                m_fingerTip.gameObject.SetActive(true);
                m_fingerTip.position = m_startPos;
            });
            // One loop: 0.25 s pause, 0.5 s out, 0.25 s pause, 0.5 s back, 1.5 s in all.
            m_fingerTipSeq.AppendInterval(0.25f);
            m_fingerTipSeq.Append(m_fingerTip.DOMove(m_endPos, 0.5f));
            m_fingerTipSeq.AppendInterval(0.25f);
            // The return target is m_startPos as it was when the sequence was built.
            m_fingerTipSeq.Append(m_fingerTip.DOMove(m_startPos, 0.5f));
            m_fingerTipSeq.AppendCallback(() =>
            {
                m_fingerTip.gameObject.SetActive(false);
            });
        }
        m_fingerTipSeq.Play().SetLoops(loop).OnComplete(() =>
        {
            m_fingerTipSeq = null;
        });
    }

    public void Clear()
    {
        m_fingerTipSeq.Kill();
        m_fingerTipSeq = null;
        gameObject.SetActive(false);
        m_fingerTip.gameObject.SetActive(false);
    }

    public void Hide(float delay = 0)
    {
        // An inactive object could not run the coroutine, so this returns early.
        if (!gameObject.activeSelf) return;
        StartCoroutine(HideFingerAnim(delay));
    }

    IEnumerator HideFingerAnim(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
        if (m_fingerTipSeq != null)
        {
            m_fingerTipSeq.Kill();
            m_fingerTipSeq = null;
        }
        // Also stops any tweens placed directly on the finger Transform.
        m_fingerTip.DOKill();
        m_fingerTip.gameObject.SetActive(false);
    }

    public virtual void Close()
    {
        // StartCoroutine cannot run on an inactive object, so it is destroyed at once.
        if (!gameObject.activeInHierarchy)
        {
            Destroy(gameObject);
            return;
        }
        StartCoroutine(_Close());
    }

    IEnumerator _Close()
    {
        yield return new WaitForSeconds(0);
        Destroy(gameObject);
    }
}
