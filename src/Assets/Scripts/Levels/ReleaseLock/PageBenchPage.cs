using UnityEngine;
using DG.Tweening;
using System;

public class PageBenchPage : MonoBehaviour
{
    private Vector3 prePos;

    private bool m_isDown;

    /// <summary>
    /// Block size defaults to 570 by 100. Both fields are public, so each instance can override
    /// them.
    /// </summary>
    public float m_blockWidth = 570;

    public float m_blockHeight = 100;

    /// <summary>
    /// Both indices start at -1 until they are set from outside.
    /// </summary>
    public int m_blockIndex = -1;

    public int m_sortIndex = -1;

    // Prev tap time
    private float m_preTouchTime;

    private System.Action m_touchDownAction;
    private System.Action m_touchMoveAction;
    private System.Action m_touchUpAction;

    /// <summary>
    /// Assigning -1 to a LayerMask sets every bit, so the mask covers all layers.
    /// </summary>
    private LayerMask m_mask = -1;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
    }

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start()
    {
        
    }
}
