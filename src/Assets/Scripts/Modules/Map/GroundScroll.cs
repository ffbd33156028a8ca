/*
 * Scrolls the map container sideways. It either drifts on its own at a speed that decays toward a
 * minimum, or follows a drag, and it reorders the ground blocks so the strip can wrap. Each
 * GroundScrollBlock reports touch down, move and up through callbacks that are wired up in Awake.
 * Down records the start point and the drag offset, move lerps the container toward the pointer,
 * and up turns the swipe into a new speed and direction. Update runs block reordering and then the
 * drift; both read the container x kept in m_scrollPosX. Touch input is ignored until ScrollAuto
 * or ScrollToLeft sets m_autoScroll.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class GroundScroll : MonoBehaviour
{
    public LayerMask m_mask = 1 << 8;

    public GroundScrollBlock[] m_blocks;


    public Transform m_container;
    private float m_containerWidth;
    /// <summary>
    /// Start fills only entries 0 to 2; the others keep their default 0.
    /// </summary>
    private float[] m_lvScrollPoses = new float[5];//滚动点
    //目前设计的地图 宽5.12
    public float m_scrollWidth = 5.12f;
    //目前设计的地图  高5.12*2
    public float m_scrollHeight = 10.24f;
    private Vector3 prePos;
    private bool m_isDown;
    public RectTransform canvas;
    /// <summary>
    /// Reset to 0.3 on touch down and raised by 0.01 per move call until it reaches 1, so the
    /// container follows the pointer more tightly as a drag goes on.
    /// </summary>
    private float m_dragMoveDamp;//拖拽移动阻尼系数
    private Vector3 m_screenPosition;
    private Vector3 m_currentPosition;
    private Vector3 m_dragOffset;
    /// <summary>
    /// Slot width used by ResetBlockPosition, separate from each block's own m_blockWidth.
    /// </summary>
    private float m_blockWidth = 5.12f;
    /// <summary>
    /// Both limits are set only in Start, and only when canvas is assigned; otherwise they stay 0.
    /// </summary>
    private float m_minPosX;
    private float m_maxPosX;


    /// <summary>
    /// AutoMoveUpdate subtracts speed times this sign from x, so 1 moves the container left and -1
    /// moves it right.
    /// </summary>
    private int m_direction = 1;    //-1：西  1：东
    /// <summary>
    /// Drift speed in world units per second; a swipe raises it and AutoMoveUpdate lowers it by
    /// 0.05 per frame.
    /// </summary>
    public float m_deltaScrollDistance = 0.4f;
    private float m_deltaScrollDistanceMin = 0.4f;//离开屏幕时候默认速度
    private float m_deltaScrollDistanceMax = 8f;
    public Transform[] m_scrollPosTFs;
    private float m_preTouchTime;

    /// <summary>
    /// Base x for the drift; every path that moves the container writes its new x back here so the
    /// drift resumes from the real position.
    /// </summary>
    private float m_scrollPosX;


    public Transform[] m_block;

    private bool m_autoScroll;

    private Sequence m_touchUpSeq;
    private bool m_stopUpdate = true;
    private bool m_startAutoResetPos;

    /// <summary>
    /// Summing the block widths gives m_containerWidth, the wrap period ResetBlockPosition uses.
    /// </summary>
    private void Awake()
    {
        foreach (var block in m_blocks)
        {
            block.SetTouchDownAction(() => { OnTouchDown(); });
            block.SetTouchMoveAction(() => { OnTouchMove(); });
            block.SetTouchUpAction(() => { OnTouchUp(); });
            m_containerWidth += block.m_blockWidth;
        }
    }

    /// <summary>
    /// Starts at -1 so the first matching slot always reorders; a slot equal to this one is
    /// skipped.
    /// </summary>
    private int m_bgPosIndex = -1;

    private void OnTouchDown()
    {
        if (!m_autoScroll)
        {
            return;
        }
        prePos = Input.mousePosition;
        m_preTouchTime = Time.time;
        m_dragMoveDamp = 0.3f;

        m_currentPosition = m_container.position;
        // Keeps the grab point under the pointer instead of snapping the container's origin to it.
        m_dragOffset = m_container.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
    }

    private void OnTouchMove()
    {
        if (!m_autoScroll)
        {
            return;
        }

        if (m_dragMoveDamp < 1.0f)
        {
            m_dragMoveDamp += 0.01f;
        }

        Vector3 touchPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        m_currentPosition = Camera.main.ScreenToWorldPoint(touchPosition);
        m_currentPosition += m_dragOffset;
        m_currentPosition = CheckDragPositionX(m_currentPosition);
        m_container.position = Vector3.Lerp(m_container.position, m_currentPosition, m_dragMoveDamp);

        // Keeps the drift's base x in step with the drag so auto scrolling continues from where
        // the pointer let go.
        m_scrollPosX = m_container.position.x;
    }

    private void OnTouchUp()
    {
        if (!m_autoScroll)
        {
            return;
        }
        Vector3 finalPos = Input.mousePosition;

        // Measured from the touch-down point, so the whole gesture counts, not just the last
        // frame.
        Vector3 moveVec = finalPos - prePos;
        if (moveVec.x > 0)
        {
            m_direction = -1;
        }
        else
        {
            m_direction = 1;
        }

        float touchUpTime = Time.time;
        float deltaTouchTime = touchUpTime - m_preTouchTime;

        // Short swipes still change direction above but keep the current speed.
        if (Mathf.Abs(moveVec.x) < 40)
        {
            return;
        }
        //X方向移动距离为正值时
        float deltaVelocityX = moveVec.x / deltaTouchTime;

        deltaVelocityX = Mathf.Abs(deltaVelocityX);


        float deltaInterpolate = 0f;
        //惯性系数
        float maxVauleOftouchUpSpeed = 3000f;
        float extraDistance = 0;
        float minMaxDist = (m_deltaScrollDistanceMax - m_deltaScrollDistanceMin);
        // Linear in swipe speed, where 3000 px/s adds the full 7.6; e.g. 300 px in 0.2 s is 1500
        // px/s, adding 3.8 for a speed of 4.2, then clamped at 8.
        extraDistance = minMaxDist / maxVauleOftouchUpSpeed * deltaVelocityX;
        if (extraDistance > minMaxDist)
        {
            extraDistance = minMaxDist;
        }
        m_deltaScrollDistance = m_deltaScrollDistanceMin + extraDistance;
    }

    private void Start()
    {
        if (canvas)
        {

            m_maxPosX = Native2dScreenUtil.GetScreenBottomLeft().x;
            m_minPosX = Native2dScreenUtil.GetScreenBottomRight().x - m_scrollWidth * canvas.localScale.x * 100;
            m_lvScrollPoses[0] = m_maxPosX;
            // Shifts the container by the local x distance between marker 0 and marker n, so
            // marker n lands about where marker 0 sits at the left limit.
            m_lvScrollPoses[1] = m_maxPosX + (m_scrollPosTFs[0].localPosition.x - m_scrollPosTFs[1].localPosition.x);
            m_lvScrollPoses[2] = m_maxPosX + (m_scrollPosTFs[0].localPosition.x - m_scrollPosTFs[2].localPosition.x);
        }
    }

    #region 对外接口

    /// <summary>
    /// 设置地面滚动到最右边
    /// </summary>
    public void SetPostionToRight()
    {
        // Unlike SetPostionToLeft, this also turns on block reordering.
        m_container.position = new Vector3(m_minPosX, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
        m_startAutoResetPos = true;
    }

    /// <summary>
    /// 设置地面滚动到最左边
    /// </summary>
    public void SetPostionToLeft()
    {
        m_container.position = new Vector3(m_maxPosX, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
    }
    #region 某个级别为中间位置
    public void SetPostionToLv(int index)
    {
        // Levels are numbered from 1; anything outside 1 to 5 is ignored.
        if (index <= 0 || index > 5)
        {
            return;
        }
        float pos = m_lvScrollPoses[index - 1];
        m_container.position = new Vector3(pos, 0, 0);
        m_scrollPosX = m_container.position.x;
        m_autoScroll = false;
        m_startAutoResetPos = true;
    }
    #endregion

    /// <summary>
    /// 滚动是自动的
    /// </summary>
    /// <returns> 停1秒再开始滚动</returns>
    public IEnumerator ScrollAuto()
    {
        // Must run as a coroutine; after one second it enables both the drift and touch input.
        yield return new WaitForSeconds(1f);
        m_autoScroll = true;
        m_stopUpdate = false;
    }


    public IEnumerator ScrollToLeft(float aTime = 2f)
    {
        // Drift and input stay off behind the blocking layer while a linear tween carries the
        // container to the left limit, keeping its y.
        BlockLayer.Show("BlockLayer2");
        m_autoScroll = false;
        yield return m_container.DOMove(new Vector2(m_maxPosX, m_container.position.y), aTime)
            .SetEase(Ease.Linear).WaitForCompletion();
        m_scrollPosX = m_container.position.x;
        BlockLayer.Remove(0f);
        m_autoScroll = true;
        m_stopUpdate = false;
    }

    public void ScrollLeft()
    {
    }

    #endregion

    private void Update()
    {
        // Reordering runs before the drift, so it works on the x left by the previous frame.
        ResetBlockPosition();
        AutoMoveUpdate();
    }


    private void AutoMoveUpdate()
    {
        if (m_autoScroll)
        {
            //默认齿轮旋转速度

            if (m_deltaScrollDistance > m_deltaScrollDistanceMin)
            {
                // The decay is per frame, not per second; from 8 it takes 152 frames to return to
                // 0.4.
                m_deltaScrollDistance = m_deltaScrollDistance - 0.05f;
            }
            // Also catches a value below the minimum set through the public field.
            if (m_deltaScrollDistance < m_deltaScrollDistanceMin)
            {
                m_deltaScrollDistance = m_deltaScrollDistanceMin;
            }
            // E.g. at speed 0.4 and direction 1, one second of frames lowers x by about 0.4.
            m_scrollPosX -= m_deltaScrollDistance * Time.deltaTime * m_direction;
            m_container.position = new Vector3(m_scrollPosX, m_container.position.y, 0);
        }
    }

    #region 主动停止滚动
    public void StopAutoScroll()
    {
        // This also blocks touch input, since the handlers check m_autoScroll.
        m_autoScroll = false;
        m_stopUpdate = true;
    }
    #endregion 主动停止滚动
    //map 的首尾坐标应该是在同一轴上的
    private void ResetBlockPosition()
    {
        // Only active after SetPostionToRight or SetPostionToLv.
        if (!m_startAutoResetPos)
        {
            return;
        }
        float limitXPos = 1f;
        float containerXPos = m_container.localPosition.x;
        float offset = 0f;
        // The C# remainder keeps the sign, so a negative x is shifted up one width; e.g. width
        // 15.36 and x -3 gives 12.36, which is slot 2.
        containerXPos %= m_containerWidth;
        if (containerXPos < 0f)
        {
            containerXPos += m_containerWidth * limitXPos;
        }
        for (int i = 0; i < m_blocks.Length; i++)
        {
            float minX = i * m_blockWidth + offset;
            float maxX = minX + m_blockWidth;
            if (containerXPos >= minX && containerXPos < maxX && m_bgPosIndex != i)
            {
                m_bgPosIndex = i;
                int cnt = m_blocks.Length;

                // Rotates the order so block j gets (j + i - cnt/2) wrapped into 0..cnt-1; with 3
                // blocks and slot 2 the sorts are 1, 2, 0.
                int start = i - cnt / 2;
                for (int j = 0; j < m_blocks.Length; j++)
                {
                    int idx = start + j;
                    if (idx < 0)
                    {
                        idx += cnt;
                    }
                    if (idx >= cnt)
                    {
                        idx -= cnt;
                    }
                    m_blocks[j].SetSort(idx);
                }

                // The middle sort always exists because the sorts are a rotation; that block stays
                // put as the anchor.
                int pivotBlockIdx = -1;
                for (int j = 0; j < m_blocks.Length; j++)
                {
                    if (m_blocks[j].m_sortIndex == cnt / 2)
                    {
                        pivotBlockIdx = j;
                        break;
                    }
                }
                int firstBlockIdx = pivotBlockIdx;
                float refPos = m_blocks[firstBlockIdx].transform.localPosition.x;

                // The others sit one width apart by sort; with sorts 1, 2, 0, block 1 goes one
                // width right of block 0 and block 2 one width left.
                for (int k = 0; k < m_blocks.Length; k++)
                {
                    if (k != firstBlockIdx)
                    {
                        GroundScrollBlock block = m_blocks[k];
                        ResetBlockPos(block, refPos, block.m_sortIndex - m_blocks[firstBlockIdx].m_sortIndex);
                    }
                }
                // At most one slot is handled per frame.
                break;
            }
        }
    }

    private void ResetBlockPos(GroundScrollBlock block, float refX, int refIndex)
    {
        Vector3 pos = block.transform.localPosition;
        // refIndex is a signed slot offset from the anchor, so negative values place the block to
        // its left.
        pos.x = refX + refIndex * m_blockWidth;
        block.transform.localPosition = pos;
    }

    /// <summary>
    /// 只能水平移动
    /// </summary>
    /// <param name="pos">Position.</param>
    private Vector3 CheckDragPositionX(Vector3 pos)
    {
        // Dropping y and z keeps drags horizontal and pins the container to y 0 while dragging.
        Vector3 _pos = new Vector3(pos.x, 0, 0);
        return _pos;
    }
}
