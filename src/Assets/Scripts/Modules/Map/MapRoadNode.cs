/*
 * Shows one level node on the map road in one of three looks. Gray nodes have their collider off
 * and a gray number; unplayed and played nodes are clickable, with different badge sprites and
 * number colours. The badge renderer is on m_num and the number renderer is on its child named
 * "num". ClickAnim plays a short squash and stretch and moves a shared particle effect to the
 * node.
 */
using DG.Tweening;
using UnityEngine;

public class MapRoadNode : MonoBehaviour
{
    public State m_state;
    public Sprite mapStatusGray;
    public Sprite mapStatusUnPlayed;
    public Sprite mapStatusPlayed;
    public Transform m_num;

    public enum State
    {
        Gray,
        UnPlay,
        Played
    }

    void Awake()
    {
    }

    public void SetNodeState(State state)
    {
        // Values outside the three cases change nothing.
        switch (state)
        {
            case State.Gray:
                SetGrayState();
                break;
            case State.UnPlay:
                SetUnPlayState();
                break;
            case State.Played:
                SetPlayedState();
                break;
        }
    }

    /// <summary>
    /// Applies the same look as the unplayed state: collider on, unplayed badge, magenta number.
    /// </summary>
    public void SetValidAnim()
    {
        GetComponent<Collider2D>().enabled = true;
        m_num.GetComponent<SpriteRenderer>().sprite = mapStatusUnPlayed;
        var spriteRenderer = m_num.Find("num").GetComponent<SpriteRenderer>();
        Color color = new Color32(217, 0, 93, 255);
        spriteRenderer.color = color;
    }

    void SetGrayState()
    {
        GetComponent<Collider2D>().enabled = false;
        m_num.GetComponent<SpriteRenderer>().sprite = mapStatusGray;
        var spriteRenderer = m_num.Find("num").GetComponent<SpriteRenderer>();
        Color color = new Color32(134, 134, 134, 255);
        spriteRenderer.color = color;
    }

    void SetUnPlayState()
    {
        GetComponent<Collider2D>().enabled = true;
        m_num.GetComponent<SpriteRenderer>().sprite = mapStatusUnPlayed;
        var spriteRenderer = m_num.Find("num").GetComponent<SpriteRenderer>();
        Color color = new Color32(217, 0, 93, 255);
        spriteRenderer.color = color;
    }
    void SetPlayedState()
    {
        GetComponent<Collider2D>().enabled = true;
        m_num.GetComponent<SpriteRenderer>().sprite = mapStatusPlayed;
        var spriteRenderer = m_num.Find("num").GetComponent<SpriteRenderer>();
        Color color = new Color32(46, 113, 226, 255);
        spriteRenderer.color = color;
    }

    public void ClickAnim()
    {
        // Shadows the inherited transform property; it is the same object.
        Transform transform = this.transform;
        Sequence s = DOTween.Sequence();

        Vector3 oriScale = new Vector3(1f, 1f, 1f);
        float add = 0.13f;
        float _time = 0.5f;

        // Squashes to 1.13 by 0.87, stretches to 0.87 by 1.13, then returns to 1, over 0.125,
        // 0.125 and about 0.167 s. The targets are absolute, so the node always ends at unit
        // scale.
        s.Append(transform.DOScale(new Vector3(oriScale.x + add, oriScale.y - add, 1f), _time / 4f));
        s.Append(transform.DOScale(new Vector3(oriScale.x - add, oriScale.y + add, 1f), _time / 4f));
        s.Append(transform.DOScale(new Vector3(oriScale.x, oriScale.y, 1f), _time / 3f));

        s.Play<Sequence>();
        // The particle effect is shared, so a second click moves it to the newer node.
        MapManager.Instance.togetherParticle.transform.position = transform.position;
        MapManager.Instance.togetherParticle.Play();

    }
}
