/*
 * Animates the height of a cover sprite between zero and the height of a reference sprite, so a
 * path seems to grow in or shrink away. Go empties the cover and grows it, and Back fills it and
 * shrinks it. Both reset sizes through InitSpriteDef and then start the per-frame loop in Update.
 * Update changes the height at a constant speed and fires m_beginAction at the start. Once
 * m_animTime has passed, it snaps to the end value and fires m_endAction.
 */
using UnityEngine;

public class MapTreePath : MonoBehaviour {
    // PathFunction Value
    public SpriteRenderer m_fromSprite;
    public SpriteRenderer m_fromCoverSprite;

    private bool m_running = false;
    private float m_begin_time;
    public float m_animTime = 2.0f;
    private float m_allHeight;
    private Vector2 m_size;
    private float m_speed;
    private bool m_isGo = true;

    // 委托事件 动画开始/结束
    public System.Action m_beginAction;
    public System.Action m_endAction;

    private void Awake () {
    }

    private void Start () {
    }

    private void Update () {
        if (!m_running) {
            return;
        }

        // 动画结束，停止动作
        if (Time.time - m_begin_time > m_animTime) {
            // Frame timing can leave the height short of its target, so the end value is forced
            // here: full after Go, zero after Back.
            m_size.y = m_isGo ? m_allHeight : 0;
            UpdateHeight();
            StopAnim();
            return;
        }

        if(m_isGo){
            m_size.y += m_speed * Time.deltaTime;
            if (m_size.y > m_allHeight) {
                m_size.y = m_allHeight;
            }
        }else{
            m_size.y -= m_speed * Time.deltaTime;
            if (m_size.y < 0) {
                m_size.y = 0;
            }
        }

        UpdateHeight();
    }

    /// <summary>
    /// 更新高度
    /// </summary>
    private void UpdateHeight () {
        // 当前长度显示
        m_fromCoverSprite.size = m_size;
    }

    /// <summary>
    /// 动画开始播放
    /// </summary>
    private void StartAnim () {
        m_running = true;
        m_begin_time = Time.time;

        // 发送动画开始事件
        if (m_beginAction != null) {
            m_beginAction();
        }
    }

    /// <summary>
    /// 停止播放动画
    /// </summary>
    private void StopAnim () {
        m_running = false;

        // 发送动画停止事件
        if (m_endAction != null) {
            m_endAction();
        }
    }

    public void Go(){
        m_isGo = true;
        SetEmpty();
        StartAnim();
    }

    public void Back(){
        // The height must be full before the direction flips, since Update then subtracts from it.
        SetFull();
        m_isGo = false;
        StartAnim();
    }

    public void SetFull(){
        InitSpriteDef();

        // 当前高度设置最大值
        m_size.y = m_allHeight;
        m_fromCoverSprite.size = m_size;
    }

    public void SetEmpty(){
        InitSpriteDef();

        // 当前高度归0
        m_size.y = 0;
        m_fromCoverSprite.size = m_size;
    }

    private void InitSpriteDef(){
        // 图片原始长度
        m_allHeight = m_fromSprite.bounds.size.y;
        // 原始尺寸
        m_size = m_fromSprite.bounds.size;
        // 动画速度
        m_speed = m_allHeight / m_animTime;              
    }
}
