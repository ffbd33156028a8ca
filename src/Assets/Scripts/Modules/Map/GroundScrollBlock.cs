/*
 * Gives one map block a collider sized to its width and height, and turns mouse or single-touch
 * input that hits it into down, move and up callbacks. The owner registers those callbacks; the
 * block itself only hit-tests and forwards.
 */
using System;
using UnityEngine;

//直接作用于地图块对象 实现相关滚动
public class GroundScrollBlock : MonoBehaviour
{
    private Vector3 prePos;
    private bool m_isDown;//是否按下
    private LayerMask m_mask = ~(0);//Camera Culling Mask
    private float m_preTouchTime;
    public float m_blockWidth = 5.12f;
    public float m_blockHeight = 10.24f;
    public int m_blockIndex = -1;
    public int m_sortIndex = -1;


    private Action m_touchDownAction;
    private Action m_touchMoveAction;
    private Action m_touchUpAction;

    private void Awake()
    {
        BoxCollider2D collider2D = this.gameObject.AddComponent<BoxCollider2D>();

        // The half-width offset makes the collider run from the block's pivot to its right edge,
        // centred only vertically.
        collider2D.offset = new Vector2(m_blockWidth / 2, 0);
        collider2D.size = new Vector2(m_blockWidth, m_blockHeight);

        // Replaces the all-layers default, so raycasts only see the named layer.
        m_mask = LayerMask.GetMask("GroundScrollLayer");
    }

    private void Start()
    {
    }

    public void SetSort(int index)
    {
        // The position GroundScroll assigned in its wrapping order; read back when it lays the
        // blocks out.
        m_sortIndex = index;
    }

    private void Update()
    {
        // Input is ignored while two or more touches are down. Each event also needs the pointer
        // over this block, so a release elsewhere never reaches the up callback.
        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0) && IsInputHit())
            {
                OnTouchDown();
            }

            if (Input.GetMouseButton(0) && IsInputHit())
            {
                OnTouchMove();
            }

            if (Input.GetMouseButtonUp(0) && IsInputHit())
            {
                OnTouchUp();
            }
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <returns><c>true</c>, if input hit was ised, <c>false</c> otherwise.</returns>
    private bool IsInputHit()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, m_mask);
        // Only this block's own collider counts, so overlapping blocks each decide for themselves.
        if (hit2D && hit2D.collider.gameObject == this.gameObject)
        {
            return true;
        }
        return false;
    }


    public void SetTouchDownAction(Action action)
    {
        m_touchDownAction = action;
    }

    public void SetTouchMoveAction(Action action)
    {
        m_touchMoveAction = action;
    }

    public void SetTouchUpAction(Action action)
    {
        m_touchUpAction = action;
    }

    private void OnTouchDown()
    {
        m_isDown = true;
        if (m_touchDownAction != null)
        {
            m_touchDownAction();
        }
    }

    private void OnTouchMove()
    {
        if (m_touchMoveAction != null)
        {
            m_touchMoveAction();
        }
    }

    private void OnTouchUp()
    {
        if (m_touchUpAction != null)
        {
            m_touchUpAction();
        }
    }
}
