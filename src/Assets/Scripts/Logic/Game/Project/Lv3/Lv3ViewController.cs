/*
    View controller of lv3
*/
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Lv3ViewController : BaseSpaView {
    
    public RenderTexturePainter         m_maskPainter;

    public RenderTexturePainter         m_oilPainter;
    /// <summary>
    /// Tracks how much of the oil canvas is painted; it is reset together with m_oilPainter's
    /// canvas when the oil popup closes without finishing.
    /// </summary>
    public PaintCompleteChecker         m_oilPainterChecker;
    private bool                        m_oilPainterRunning;
    
    public Transform                    m_anceCream;
    
    /// <summary>
    /// Markers shown on the first stone drag start and hidden once four spots are done.
    /// </summary>
    public Transform[]                  m_stoneTip;
    /// <summary>
    /// Draggable stones, enabled only after the five-second bar; the step completes when the fourth
    /// lands on the plate.
    /// </summary>
    public Transform[]                  m_stoneTools;
    
    // bowl tip is bowl-tip.png
    public FingerMoveTipController      m_bowlTip;
    
    public Transform                    m_dirtyPaintCanvas;
        
    /// <summary>
    /// Set in OnOilToolHoverAnim; drop 1's start position is kept because the pour moves drop 1
    /// onto drop 2, and a failed popup must put it back.
    /// </summary>
    private Transform                   m_oilDropDrop1;
    private Transform                   m_oilDropDrop2;
    private Vector3                     m_oilDropDrop1Pos;
    private Vector3                     m_oilDropDrop2Pos;

    /// <summary>
    /// m_stoneToolStartDoneOnce guards the one-time setup in OnStoneToolStart;
    /// m_stoneToolFinishCount counts hovered spots toward four; m_stoneTool keeps the tool from
    /// that first call so the final tick lands on it.
    /// </summary>
    private bool                        m_stoneToolStartDoneOnce = false;
    private int                         m_stoneToolFinishCount = 0;
    private Transform                   m_stoneTool;
    
    /// <summary>
    /// Stones dropped on the plate; the fourth starts the level tick.
    /// </summary>
    private int                         m_stoneDragToolComplete = 0;

    #region foam tool

    protected override void OnFoamToolStartDoOnce(FoamTool tool) {
        GameAudio.Instance.PlayVO(25);
    }

    protected override void OnFoamToolCompleteCall(FoamTool tool) {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    protected override void OnFoamToolBackCall(UGUIDrag drager) {
        base.OnFoamToolBackCall(drager);
        // Expects a sibling named Tool_foamClean under the same parent; the foam tool is hidden
        // and the clean tool takes its place.
        GameObject cleanTool = drager.transform.parent.Find("Tool_foamClean").gameObject;
        cleanTool.SetActive(true);
        drager.gameObject.SetActive(false);
    }
    #endregion

    #region foam Clean

    protected override void OnFoamCleanToolCompleteCall(FoamCleanTool tool) {
        BaseSalonManager.Instance.ShowFullParticle();
        GameAudio.Instance.PlayVO(11);
        // Unity's null check also skips the canvas if it was already destroyed.
        if (m_dirtyPaintCanvas) {
            Destroy(m_dirtyPaintCanvas.gameObject);
        }
    }

    protected override void OnFoamCleanToolCompleteBackCall(UGUIDrag drager) {
        // First tick of five: the tool locks, the tick lands on it, and the exfoliant tool (index
        // 2) unlocks.
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();

        Lv3UIController uiController = m_spaUI as Lv3UIController;
        uiController.ActiveTools(true, 2);
    }
    #endregion

    #region exfoliant tool

    // foam part
    protected override void OnAnceToolStartDoOnce(CollisionTriggerTool tool) {
        GameAudio.Instance.PlayVO(26);
    }

    protected override void OnAnceToolFinishOnce(SpriteRenderer sr) {
        // Looks up the child of m_anceCream named like the finished sprite, so names in both
        // hierarchies must match.
        m_anceCream.Find(sr.transform.name).Find("finish").gameObject.SetActive(true);
        (BaseSalonManager.Instance as Lv3Manager).m_starBlinkSmall.transform.position = sr.transform.position;
        (BaseSalonManager.Instance as Lv3Manager).m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
    }

    protected override void OnAnceToolComplete(CollisionTriggerTool tool) {
        // Second tick; unlocks the cream tool (index 3).
        tool.drager.enabled = false;
        TickController.Instance.AddTo(tool.transform);
        BaseSalonManager.Instance.CheckLevelFinish();

        Lv3UIController uiController = m_spaUI as Lv3UIController;
        uiController.ActiveTools(true, 3);
    }

    // cream part
    protected override void OnAnceCreamToolHoverOnce(Transform tf) {
        GameAudio.Instance.PlayToolDrop();
    }
    protected override void OnAnceCreamToolFinishOnce(Transform tf) {
    }
    protected override void OnAnceCreamToolComplete(CollisionTriggerTool tool) {
        GameAudio.Instance.PlayVO(28);
    }
    protected override void OnAnceCreamToolBackCall(UGUIDrag drager) {
        // Third tick; unlocks the oil tool (index 4).
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();

        Lv3UIController uiController = m_spaUI as Lv3UIController;
        uiController.ActiveTools(true, 4);
    }
    #endregion

    #region oil operation
    public void OnOilToolStart(CollisionTriggerTool tool) {
    }
    
    public void OnOilToolEnd(CollisionTriggerTool tool) {
        
    }


    public void OnOilToolHover(CollisionTriggerTool tool) {
        // Input is blocked and the tool's drag and component are switched off for the length of
        // the pour.
        BlockLayer.Show("BlockLayer2");
        tool.SetDragEnable(false);
        tool.enabled = false;
        StartCoroutine(OnOilToolHoverAnim(tool));
    }
    IEnumerator OnOilToolHoverAnim(CollisionTriggerTool tool) {
        // The hovered collider must have children DropTool and Drop, with Drop holding children 1
        // and 2.
        Transform oil = tool.currentCollider.transform;

        Transform dropTool = oil.Find("DropTool");
        Transform drop = oil.Find("Drop");
        Transform drop1 = drop.Find("1");
        Transform drop2 = drop.Find("2");

        m_oilDropDrop1 = drop1;
        m_oilDropDrop2 = drop2;
        m_oilDropDrop1Pos = drop1.position;

        Transform uiTool = tool.GetComponent<UGUIDrag>().dragTarget;
        // Moves the UI tool to 0.15 units left of DropTool over one second, then tilts it to 83
        // degrees over half a second before the sprite bottle replaces it.
        yield return uiTool.DOMove(dropTool.position + new Vector3(-0.15f, 0f), 1f).WaitForCompletion();
        yield return uiTool.DORotate(new Vector3(0f, 0f, 83f), 0.5f).WaitForCompletion();
        
        dropTool.GetComponent<SpriteRenderer>().enabled = true;
        uiTool.gameObject.SetActive(false);
        drop1.GetComponent<SpriteRenderer>().enabled = true;
        GameAudio.Instance.PlaySound("Project/oil");
        
        // Drop 1 slides onto drop 2 in one second and is then swapped for drop 2, which leaves
        // drop 1 away from its start.
        yield return drop1.DOMove(drop2.position, 1f).WaitForCompletion();
        
        drop1.GetComponent<SpriteRenderer>().enabled = false;
        drop2.GetComponent<SpriteRenderer>().enabled = true;

        dropTool.gameObject.SetActive(false);
        uiTool.gameObject.SetActive(true);
        // The UI tool returns home and input is released before scribbling is turned on.
        tool.drager.BackPosition();
        
        BlockLayer.Remove();
        
        m_oilPainterRunning = true;
        
        // enable scribble tool 
        var scribbleTool = tool.GetComponent<ScribbleTool>();
        scribbleTool.enabled = true;
        scribbleTool.EnableMouseMove();
    }
    
    public void OnOilScribbleToolStart(ScribbleTool tool) {
        if (null == m_spaUI) return;
        m_spaUI.UpdateProgressBar(tool.check.Progress);
        m_spaUI.ShowProgressBar();
    }
    public void OnOilScribbleToolEnd(ScribbleTool tool) {
        if (null == m_spaUI) return;
        m_spaUI.HideProgressBar();
    }
    /// <summary>
    /// Scales raw coverage by completeRate and caps it at 1; with Progress 0.6 and completeRate 0.8
    /// the bar shows 0.75.
    /// </summary>
    public void OnOilScribbleToolProgress(ScribbleTool tool) {
        if (null == m_spaUI) return;
        float progress = tool.check.Progress;
        progress = progress / tool.completeRate;
        if (progress > 1f) progress = 1f;
        m_spaUI.UpdateProgressBar(progress);
    }
    public void OnOilToolScribbleClick() {
        // fade the drop
        if (null != m_oilDropDrop2) {
            // Fades the poured drop to transparent over one second.
            m_oilDropDrop2.GetComponent<SpriteRenderer>().DOFade(0f, 1f);
        }
    }
    public void OnOilToolScribbleComplete(ScribbleTool tool) {        
        Debug.Log("####  compelete  ####");
        
        // Stops scribbling at once, while the painter itself is hidden one second later.
        ScribbleTool.DisableCurrentScribbleTool();
        
        m_spaUI.HideProgressBar();
        PerformKit.performWithDelay(() => { m_oilPainter.gameObject.SetActive(false); }, 1f);
        
        // show the popup game, place to drop2 for locating
        Lv3OilPopupGameController popupGame = BasePopUp.Show<Lv3OilPopupGameController>("Lv3OilPopupGame", m_oilDropDrop2.transform);
        // set the delegate
        popupGame.SetCloseDelegate((finish) => {
            
            // Success gives the fourth tick and unlocks the stone tool (index 5).
            if (finish) {
                tool.drager.enabled = false;
                TickController.Instance.AddTo(tool.transform);
                BaseSalonManager.Instance.CheckLevelFinish();

                Lv3UIController uiController = m_spaUI as Lv3UIController;
                uiController.ActiveTools(true, 5);
            }
            else {
                // Failure restores the step for a retry: the tool takes raycasts again, the oil
                // canvas and checker are cleared, the painter hidden earlier is shown, and the
                // tool's status is reset.
                tool.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
                
                m_oilPainter.ClearCanvas();
                m_oilPainterChecker.Reset();
                m_oilPainter.gameObject.SetActive(true);
                
                tool.ResetStatus();
                
                m_oilDropDrop1.GetComponent<SpriteRenderer>().enabled = false;
                m_oilDropDrop2.GetComponent<SpriteRenderer>().enabled = false;
                // A zero-length DOFade sets drop 2 back to full alpha at once, undoing the fade
                // from OnOilToolScribbleClick, and drop 1 goes back to its saved start.
                m_oilDropDrop2.GetComponent<SpriteRenderer>().DOFade(1f, 0f);

                m_oilDropDrop1.position = m_oilDropDrop1Pos;
            }
        });
    }
    #endregion
    #region stone tool
    public void OnStoneToolStart(CollisionTriggerTool tool) {
        // The first call records the tool and shows every tip marker; later calls only refresh the
        // bar.
        if (!m_stoneToolStartDoneOnce) {
            m_stoneTool = tool.transform;
            for (int i = 0; i < m_stoneTip.Length; ++i) {
                m_stoneTip[i].gameObject.SetActive(true);
            }
            m_stoneToolStartDoneOnce = true;
        }

        if (null == m_spaUI) return;
        // The bar shows spots done out of four, so two finished spots read 0.5.
        m_spaUI.UpdateProgressBar(m_stoneToolFinishCount / 4f);
        m_spaUI.ShowProgressBar();
    }
    
    public void OnStoneToolEnd() {
        if (null == m_spaUI) return;
        m_spaUI.HideProgressBar();
    }
    
    public void OnStoneToolHover(CollisionTriggerTool tool) {
        GameAudio.Instance.PlaySound("Project/drop");
        
        var attacher = new ToolHoverAttachHelper();
        attacher.AttachGameObject(tool, tool.currentCollider.gameObject, true);
        
        // The count and bar rise at once, but the finish check waits for the attach callback; only
        // the hover that brings the count to exactly four ends the step.
        ++m_stoneToolFinishCount;
        m_spaUI.UpdateProgressBar(m_stoneToolFinishCount / 4f);

        attacher.SetFinishCallBack(() => {
            if (m_stoneToolFinishCount == 4) {
                // hide tip
                OnStoneToolFinishAll(tool);
                for (int i = 0; i < m_stoneTip.Length; ++i) {
                    m_stoneTip[i].gameObject.SetActive(false);
                }
            }
        });
    }

    private void OnStoneToolFinishAll(CollisionTriggerTool tool) {
        // say: finish all, please select the bowl and put the stone in 
        GameAudio.Instance.PlayVO(30);
        // Locks the tool and hides the bar instantly before the timed bar starts.
        m_spaUI.HideProgressBar(0f);
        tool.drager.enabled = false;
        StartCoroutine(OnStoneToolFinishAllAnim(tool));
    }

    IEnumerator OnStoneToolFinishAllAnim(CollisionTriggerTool tool) {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(.5f);
        // Restarts the bar at 0 and lets AutoProgressBar fill it over the five seconds waited
        // below, with input blocked.
        m_spaUI.UpdateProgressBar(0);
        m_spaUI.ShowProgressBar();
        m_spaUI.AutoProgressBar(5f);
        yield return new WaitForSeconds(5f);
        m_spaUI.HideProgressBar();
        BlockLayer.Remove();
        // Then the plate and bowl tip appear, and every stone in m_stoneTools gets its drag and
        // trigger enabled.
        m_spaUI.ShowPlate();
        m_spaUI.HideProgressBar();
        
        m_bowlTip.gameObject.SetActive(true);
        m_bowlTip.Show();
        
        // active stone tools
        for (int i = 0; i < m_stoneTools.Length; ++i) {
            var st = m_stoneTools[i];
            st.GetComponent<SpriteDrag>().enabled = true;
            st.GetComponent<SpriteCollisionTriggerTool>().enabled = true;
        }
    }
    
    public void OnStoneDragToolHoverPlate(SpriteCollisionTriggerTool tool) {
        // Each stone stops colliding and dragging, moves under the plate and fades out over half a
        // second.
        tool.GetComponent<Collider2D>().enabled = false;
        tool.GetComponent<SpriteDrag>().canDrag = false;
        tool.transform.SetParent(m_spaUI.m_plate);
        ++m_stoneDragToolComplete;
        
        tool.transform.SpriteFadeOut(.5f);
        
        // Only the fourth stone starts completion; stones past four do nothing more.
        if (m_stoneDragToolComplete == 4) {
            StartCoroutine(OnStoneDragToolCompleteAnim(tool));
        }
    }
    
    IEnumerator OnStoneDragToolCompleteAnim(SpriteCollisionTriggerTool tool) {
        // After one second the plate hides and the fifth tick goes to the stone tool stored on the
        // first OnStoneToolStart.
        yield return new WaitForSeconds(1f);
        m_spaUI.HidePlate();
        BaseSalonManager.Instance.ShowFullParticle();
        TickController.Instance.AddTo(m_stoneTool);
        BaseSalonManager.Instance.CheckLevelFinish();
    }
    #endregion
}
