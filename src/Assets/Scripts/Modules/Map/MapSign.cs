/*
 * Moves a marker between road nodes, found under m_roadsTF by the name "L" plus a level number.
 * Each move returns its length in seconds so callers can wait for it. The marker is hidden by
 * scaling it to zero.
 */
using DG.Tweening;
using UnityEngine;

public class MapSign : MonoBehaviour
{
    public Transform m_roadsTF;
    void Awake()
    {

    }

    public void SetCurrentPosition(int currentIndex)
    {
        Transform currentTF = TransformKit.findChild(m_roadsTF, "L" + currentIndex);
        this.transform.localPosition = currentTF.localPosition;
        // Placed on the node but hidden at zero scale until a move grows it.
        this.transform.localScale = Vector3.zero;
    }

    public float MoveTheFirstTime()
    {
        Transform destTF = TransformKit.findChild(m_roadsTF, "L1");

        Sequence s = DOTween.Sequence();
        s.Append(this.transform.DOLocalMove(destTF.localPosition, 10f)).SetEase(Ease.Linear);
        // The shrink starts at 9 s, so the marker vanishes during the last second of the 10 s
        // walk; the returned 11 s is one second past the tweens' end.
        s.Join(this.transform.DOScale(0, 1f).SetDelay(9f));
        s.Play<Sequence>();

        return 10f + 1f;
    }

    public float Move(int srcIndex, int destIndex)
    {
        Transform srcTF = TransformKit.findChild(m_roadsTF, "L" + srcIndex);
        Transform destTF = TransformKit.findChild(m_roadsTF, "L" + destIndex);
        bool xLocation = true;
        // The marker is mirrored on x when the destination lies to the right of the source.
        if (destTF.localPosition.x > srcTF.localPosition.x)
        {
            xLocation = false;
        }
        //控制箭头方向，用于入场动画效果
        float arrowRotationY = xLocation ? 1f : -1f;
        float scaleX = xLocation ? 1f : -1f;
        this.transform.localPosition = srcTF.localPosition;
        this.transform.localScale = Vector3.zero;

        Sequence s = DOTween.Sequence();
        s.Append(this.transform.DOScale(new Vector3(1f * scaleX, 1f, 0), 1f));
        // Join returns the sequence, so the ease and the 1 s delay apply to the whole sequence. It
        // starts after 1 s, grows for 1 s while moving for 5 s, then shrinks for 1 s: 7 s in all,
        // the returned value.
        s.Join(this.transform.DOLocalMove(destTF.localPosition, 5f)).SetEase(Ease.Linear).SetDelay(1f);
        s.Append(this.transform.DOScale(0, 1f));
        s.Play<Sequence>();
        return 7f;
    }
}
