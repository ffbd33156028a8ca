using DG.Tweening;
using UnityEngine;

/// <summary>
/// Holds the page array and the content rect to be moved. The only work done is in Start.
/// </summary>
public class PageBenchController : MonoBehaviour
{
    // Page array. The first is preview. The last is currently.
    public PageBenchPage[] m_pages;

    // Move container rect transform
    public RectTransform m_content;

    private Vector3 prePos;

    

    // Down
    private bool m_isDown;

    // Drag move damp
    private float m_dragMoveDamp;

    // Screen position
    private Vector3 m_screenPosition;

    // Now mouse current position
    private Vector2 m_currentPosition;

    private float m_dragOffset;

    private float m_containerY;

    private float m_scrollPosX;

    void Awake ()
    {
    }

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start ()
    {
        // The width comes from Native2dScreenUtil and is only logged here.
        float screenW = Native2dScreenUtil.GetScreenWidth();

        Debug.Log("####  ww  ####" + screenW);
    }
	
	/// <summary>
    /// Update is called once per frame.
    /// </summary>
    void Update ()
    {
    }
}
