/*
 * Routes the level 1 spa tool events to audio, particles, tick marks and tool unlocking. Each step
 * runs the same way: when a tool finishes, its hook plays a voice clip or a full-screen particle
 * effect. When the tool is dropped back, the hook disables it, ticks its transform and asks the
 * manager whether the level is done. It then passes the next stage number (2, 3, 4, then 5) to
 * Lv1UIController.ActiveTools, so the foam, messy-brow, acne and mask steps unlock one after
 * another.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Lv1ViewController : BaseSpaView
{
    public RenderTexturePainter m_maskPainter;
    /// <summary>
    /// Eye patches that are all hidden together once every eye mask is placed.
    /// </summary>
    public Transform[] m_eyeblacks;
    /// <summary>
    /// Finger hint shown after the eye masks are done, pointing the player at the bowl.
    /// </summary>
    public FingerMoveTipController m_bowlTip;

    override public void OnStart()
    {
        base.OnStart();
    }

    override protected void OnFoamToolStartDoOnce(FoamTool tool)
    {
        GameAudio.Instance.PlayVO(10);
    }

    override protected void OnFoamToolCompleteCall(FoamTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    /// <summary>
    /// Replaces the used foam tool with its "Tool_foamClean" sibling under the same parent; if that
    /// sibling is missing, Find returns null and reading gameObject throws.
    /// </summary>
    override protected void OnFoamToolBackCall(UGUIDrag drager)
    {
        base.OnFoamToolBackCall(drager);
        GameObject go = drager.transform.parent.Find("Tool_foamClean").gameObject;
        go.SetActive(true);
        drager.gameObject.SetActive(false);
    }

    override protected void OnFoamCleanToolCompleteCall(FoamCleanTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
        GameAudio.Instance.PlayVO(11);
    }

    override protected void OnFoamCleanToolCompleteBackCall(UGUIDrag drager)
    {
        // Disables dragging first so the finished tool can't be picked up again before it is
        // ticked and the finish check runs.
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        (m_spaUI as Lv1UIController).ActiveTools(true ,2);
    }

    override protected void OnMessyBrowDropToolStartDoOnce(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(12);
    }

    /// <summary>
    /// Plays clip 13 each time this hook fires, unlike the start hook's clip 12.
    /// </summary>
    override protected void OnMessyBrowDropToolFinishOneRandomCall(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(13);
    }

    override protected void OnMessyBrowDropToolCompleteCall(CollisionTriggerTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    override protected void OnMessyBrowDropToolBackCall(UGUIDrag drager)
    {
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        (m_spaUI as Lv1UIController).ActiveTools(true, 3);
    }

    override protected void OnAnceToolStartDoOnce(CollisionTriggerTool tool)
    {
        GameAudio.Instance.PlayVO(14);
    }

    /// <summary>
    /// Moves the small star burst onto the cleared sprite before playing it; the cast needs the
    /// current manager to be a Lv1Manager, or the field access throws.
    /// </summary>
    override protected void OnAnceToolFinishOnce(SpriteRenderer sr)
    {
        (BaseSalonManager.Instance as Lv1Manager).m_starBlinkSmall.transform.position = sr.transform.position;
        (BaseSalonManager.Instance as Lv1Manager).m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
    }

    override protected void OnAnceToolComplete(CollisionTriggerTool tool)
    {
        // This tool arrives as a CollisionTriggerTool, so its drag component is reached through
        // tool.drager and the tick goes on the tool's own transform.
        tool.drager.enabled = false;
        TickController.Instance.AddTo(tool.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        (m_spaUI as Lv1UIController).ActiveTools(true, 4);
    }

    /// <summary>
    /// After the mask popup closes, turns the tool's drag and scribble components back on and shows
    /// its "Target" child so it can be used.
    /// </summary>
    override protected void OnMaskToolPopupFinishCloseCall(Transform tool)
    {
        GameAudio.Instance.PlayVO(17);
        tool.GetComponent<UGUIDrag>().enabled = true;
        tool.GetComponent<ScribbleTool>().enabled = true;
        tool.Find("Target").gameObject.SetActive(true);
    }

    override protected void OnMaskToolCompleteCall(ScribbleTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    /// <summary>
    /// Unlike the foam version, the base hook is not called before swapping to the "Tool_maskClean"
    /// sibling.
    /// </summary>
    override protected void OnMaskToolBackCall(UGUIDrag drager)
    {
        GameObject go = drager.transform.parent.Find("Tool_maskClean").gameObject;
        go.SetActive(true);
        drager.gameObject.SetActive(false);
    }

    override protected void OnMaskCleanToolCompleteCall(ScribbleCleanTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    override protected void OnMaskCleanToolCompleteBackCall(UGUIDrag drager)
    {
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        (m_spaUI as Lv1UIController).ActiveTools(true, 5);
    }

    override protected void OnEyeMaskToolClickCallBack(Transform tool)
    {
        Lv1UIController spaUI = m_spaUI as Lv1UIController;
        spaUI.ShowEyemaskIcons();   
    }

    /// <summary>
    /// Plays clip 18 and hides every entry in m_eyeblacks; an empty array only plays the clip.
    /// </summary>
    override protected void OnEyeMaskToolAllCompleteCallBack(UGUIDrag drager)
    {
        GameAudio.Instance.PlayVO(18);
        for(int i = 0; i < m_eyeblacks.Length; i ++)
        {
            m_eyeblacks[i].gameObject.SetActive(false);
        }
    }

    override protected void OnEyeMaskToolAllCompleteAfterBowlShowCallBack(UGUIDrag drager)
    {
        m_bowlTip.gameObject.SetActive(true);
        m_bowlTip.Show(2);
    }

    override protected void OnEyeMaskToolHoverPlateAllCompleteCallBack(Transform tool)
    {
        StartCoroutine(OnEyeMaskToolHoverPlateAllCompleteCallBackAnim(tool));
    }

    /// <summary>
    /// Hides the second side bar first and waits 1.5 s so it can close before the tool is locked,
    /// celebrated, ticked and checked for level finish.
    /// </summary>
    private IEnumerator OnEyeMaskToolHoverPlateAllCompleteCallBackAnim(Transform tool)
    {
        m_spaUI.HideSideBar2nd();
        yield return new WaitForSeconds(1.5f);
        tool.GetComponent<UITouchScale>().enabled = false;
        BaseSalonManager.Instance.ShowFullParticle(true);
        TickController.Instance.AddTo(tool);
        BaseSalonManager.Instance.CheckLevelFinish();
    }
}
