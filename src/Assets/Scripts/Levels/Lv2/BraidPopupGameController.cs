/*
 * Runs the braid mini-game popup. Clicking a style icon (its name parsed as a number) swaps the
 * selection panel for the slide panel and loads three progress sprites for that style. OnToolHover
 * counts passes that go from m_collider1 to m_collider2, and every six passes advance one braid
 * stage. After the second stage the tool is locked and sent back, the close button switches to its
 * OK image, and two seconds later the popup completes. Lv2ViewController reads m_selectIndex when
 * the popup closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BraidPopupGameController : BasePopupGame {

    public Transform m_selectContent;
    public Transform m_slideContent;
    public Transform m_slide1;
    public Transform m_slide2;
    public Transform m_slide3;
    public Transform m_tool;
    /// <summary>
    /// Set by OnToolStart and cleared by OnToolEnd while the tool is being dragged.
    /// </summary>
    private bool m_toolPickup = false;
    private bool m_isPlaySlideAnim = false;
    /// <summary>
    /// Chosen style number, read by the close delegate in Lv2ViewController to pick the final braid
    /// sprite.
    /// </summary>
    public int m_selectIndex;
    public FingerMoveTipController m_dragToolTip;
    public BoxCollider2D m_collider1;
    public BoxCollider2D m_collider2;

    public Transform m_closeImage;
    public Transform m_closeOK;
    public ParticleSystem m_starBlinkSmall;


    /// <summary>
    /// Latched when the tool touches m_collider1; a pass only counts if m_collider2 is touched
    /// after it, so the player must sweep back and forth.
    /// </summary>
    private bool m_isCollider1 = false;
    private bool m_isCollider2 = false;
    /// <summary>
    /// Passes within the current stage (reset at 6) and completed stages; stages beyond the second
    /// change nothing.
    /// </summary>
    private int m_toolSlideCount = 0;
    private int m_toolSlideAllCount = 0;


    protected override void StartGame()
    {
        GameAudio.Instance.PlayVO(23);
    }

    /// <summary>
    /// Latches m_isPlaySlideAnim to true the first time the tool is picked up; nothing here resets
    /// it.
    /// </summary>
    void Update () {

        if (!m_isPlaySlideAnim && m_toolPickup)
        {
            m_isPlaySlideAnim = true;
        }
    }

    public void OnSelectClick(Transform item)
    {
        m_selectContent.gameObject.SetActive(false);
        m_slideContent.gameObject.SetActive(true);
        // Icon names must be plain integers or int.Parse throws; for example, an icon named "3"
        // loads "Lv2/braid_popup/slide/3/state1_3.png" and its state2/state3 siblings.
        int index = int.Parse(item.name);
        m_selectIndex = index;

        string url1 = StringKit.CombineString("Lv2/braid_popup/slide/", index.ToString(), "/state1_", index.ToString(), ".png");
        string url2 = StringKit.CombineString("Lv2/braid_popup/slide/", index.ToString(), "/state2_", index.ToString(), ".png");
        string url3 = StringKit.CombineString("Lv2/braid_popup/slide/", index.ToString(), "/state3_", index.ToString(), ".png");

        // Nothing else has to happen once each sprite loads, so the three callbacks are empty.
        StartCoroutine(LoadSpriteAndReplace(url1, m_slide1.GetComponent<Image>(), tex =>
        {
        }));

        StartCoroutine(LoadSpriteAndReplace(url2, m_slide2.GetComponent<Image>(), tex =>
        {
        }));

        StartCoroutine(LoadSpriteAndReplace(url3, m_slide3.GetComponent<Image>(), tex =>
        {
        }));

        m_dragToolTip.gameObject.SetActive(true);
        m_dragToolTip.Show(3);
    }

    public void OnToolStart()
    {
        m_toolPickup = true;
    }

    public void OnToolEnd()
    {
        m_toolPickup = false;
    }

    /// <summary>
    /// Timed version of the stage display: it shows slides 1, 2 and 3 one second apart, locks and
    /// returns the tool, then finishes after another second.
    /// </summary>
    private IEnumerator SlideAnim()
    {
        yield return new WaitForSeconds(1f);
        m_slide1.gameObject.SetActive(true);
        m_slide2.gameObject.SetActive(false);
        m_slide3.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        m_slide1.gameObject.SetActive(false);
        m_slide2.gameObject.SetActive(true);
        m_slide3.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        m_slide1.gameObject.SetActive(false);
        m_slide2.gameObject.SetActive(false);
        m_slide3.gameObject.SetActive(true);
        m_tool.GetComponent<CollisionTriggerTool>().SetDragEnable(false);
        m_tool.GetComponent<CollisionTriggerTool>().drager.BackPosition();
        yield return new WaitForSeconds(1f);

        OnSlideFinish();
    }

    private void OnSlideFinish()
    {
        StartCoroutine(Complete(true));
    }

    public void OnToolHover(CollisionTriggerTool tool)
    {
        // Example: twelve alternating collider1→collider2 passes give two stages. Pass six shows
        // slide 2 and pass twelve shows slide 3 and ends the game.
        if(tool.currentCollider == m_collider1)
        {
            m_isCollider1 = true;
        }
        if (tool.currentCollider == m_collider2 && m_isCollider1)
        {
            m_isCollider1 = false;
            m_toolSlideCount++;
            if (m_toolSlideCount == 6)
            {
                SlideFinishOnce();
                m_toolSlideCount = 0;
            }
        }

    }

    private void SlideFinishOnce()
    {
        Debug.Log("####  finish once  ####");
        m_toolSlideAllCount ++;


        if(m_toolSlideAllCount == 1)
        {
            m_slide1.gameObject.SetActive(false);
            m_slide2.gameObject.SetActive(true);
            m_slide3.gameObject.SetActive(false);
        }
        if(m_toolSlideAllCount == 2)
        {
            m_slide1.gameObject.SetActive(false);
            m_slide2.gameObject.SetActive(false);
            m_slide3.gameObject.SetActive(true);

            // Dragging is disabled before BackPosition so the returned tool can't be grabbed again
            // mid-return.
            m_tool.GetComponent<CollisionTriggerTool>().SetDragEnable(false);
            m_tool.GetComponent<CollisionTriggerTool>().drager.BackPosition();

            m_tool.GetComponent<CollisionTriggerTool>().StopSounds();

            StartCoroutine(SLideFinishAllCallBack());
        }

    }

    /// <summary>
    /// Shows the OK state and plays the star and completion sound, then waits 2 s so the player
    /// sees them before Complete(true) closes the popup.
    /// </summary>
    private IEnumerator SLideFinishAllCallBack()
    {
        m_closeImage.gameObject.SetActive(false);
        m_closeOK.gameObject.SetActive(true);
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();

        yield return new WaitForSeconds(2f);
        OnSlideFinish();
    }


}
