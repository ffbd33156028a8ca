/*
 * Drives level 2's view. Foam fades out the messy hair and foam clean fades in water. The dryer
 * then flickers between the wet and dried hair sprites before fading the water out. After that the
 * hair style, headwear and braid tools each tick once their panel or popup closes. Hair and
 * headwear choices depend on each other: hair styles 2 and 7 use an alternate "_1" sprite while
 * headwear 3 or 7 is worn. Every choice is saved through DatabaseKit.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Lv2ViewController : BaseSpaView {

    public RenderTexturePainter m_maskPainter;
    public RenderTexturePainter m_oilPainter;
    public PaintCompleteChecker m_oilPainterChecker;
    private bool m_oilPainterRunning = false;

    public Transform m_messyHair;
    public SpriteRenderer m_water;
    public SpriteRenderer m_hair;
    public SpriteRenderer m_dryerHair;
    public SpriteRenderer m_headwear;
    public SpriteRenderer m_braid;

    /// <summary>
    /// Current hair style and headwear choices; each is consulted when the other changes.
    /// </summary>
    private int m_hairIndex;
    private int m_headwearndex = 0;

    private bool m_hairStyleToolHadPlay = false;
    /// <summary>
    /// The first tool transform passed in is kept so the close callback can tick it later.
    /// </summary>
    private Transform m_hairStyleToolTF;

    private bool m_headwearToolHadPlay = false;
    private Transform m_headwearToolTF;

    override public void OnStart()
    {
        base.OnStart();
    }

    override protected void OnFoamToolStartDoOnce(FoamTool tool)
    {
        GameAudio.Instance.PlayVO(19);
    }

    override protected void OnFoamToolCompleteCall(FoamTool tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
        TransformKit.SpriteFadeOut(m_messyHair, 1f);
        
    }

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
        TransformKit.SpriteFadeIn(m_water.transform, 1f);
    }

    /// <summary>
    /// Ticks foam clean and unlocks the dryer through the UI controller.
    /// </summary>
    override protected void OnFoamCleanToolCompleteBackCall(UGUIDrag drager)
    {
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        Lv2UIController spaUI = m_spaUI as Lv2UIController;
        spaUI.ActiveTools(true);
    }

    /// <summary>
    /// 吹风机
    /// </summary>
    /// <param name="tool"></param>

    override protected void OnDryerToolHoverCallBack(CollisionTriggerTool tool)
    {
        StartCoroutine(OnDrayerToolHoverAnim2(tool));
    }

    /// <summary>
    /// Timeline from hover: dried hair at 0.5 s, wet at 1.5 s, dried at 2.5 s, wet again with clip
    /// 20 at 3.5 s, and the water starts a 1 s fade at 4.5 s.
    /// </summary>
    private IEnumerator OnDrayerToolHoverAnim2(CollisionTriggerTool tool)
    {
        yield return new WaitForSeconds(0.5f);
        m_hair.enabled = false;
        m_dryerHair.enabled = true;
        yield return new WaitForSeconds(1f);
        m_hair.enabled = true;
        m_dryerHair.enabled = false;
        yield return new WaitForSeconds(1f);
        m_hair.enabled = false;
        m_dryerHair.enabled = true;
        yield return new WaitForSeconds(1f);
        GameAudio.Instance.PlayVO(20);
        m_hair.enabled = true;
        m_dryerHair.enabled = false;
        yield return new WaitForSeconds(1f);
        m_water.DOFade(0, 1f);
    }


    override protected void OnDryerToolFinishCallBack(Transform tool)
    {
        BaseSalonManager.Instance.ShowFullParticle();
    }

    /// <summary>
    /// Ticks the dryer and unlocks the hair style, headwear and braid tools.
    /// </summary>
    override protected void OnDryerToolDropCallBack(UGUIDrag drager)
    {
        drager.enabled = false;
        TickController.Instance.AddTo(drager.transform);
        BaseSalonManager.Instance.CheckLevelFinish();
        Lv2UIController spaUI = m_spaUI as Lv2UIController;
        spaUI.ActiveTools2(true);
    }

    /// <summary>
    /// 发型
    /// </summary>
    /// <param name="tool"></param>
    /// 
    public void OnHairStyleToolClick(Transform tool)
    {
        if(null == m_hairStyleToolTF)
        {
            m_hairStyleToolTF = tool;
        }

        
        Lv2UIController spaUI = m_spaUI as Lv2UIController;
        spaUI.ShowHairIcons();

        if(!m_hairStyleToolHadPlay)
        {
            GameAudio.Instance.PlayVO(21);
            m_hairStyleToolHadPlay = true;
        }
    }

    /// <summary>
    /// Example: with headwear 3 worn, choosing hair 7 loads "Lv2/hair/faxing_7_1.png", while hair 4
    /// loads "Lv2/hair/faxing_4.png".
    /// </summary>
    public void OnHairStyleIconClick(int index)
    {
        string url = StringKit.CombineString("Lv2/hair/faxing_", index.ToString(), ".png");
        if (m_headwearndex == 3 || m_headwearndex == 7)
        {
            if(index == 2 || index == 7)
            {
                url = StringKit.CombineString("Lv2/hair/faxing_", index.ToString(), "_1.png");
            }
        }
        m_hairIndex = index;
        StartCoroutine(LoadSpriteAndReplace(url, m_hair, tex =>
        {
        }));
        DatabaseKit.SaveIndex("HAIR_INDEX", index);
    }

    /// <summary>
    /// Uses the transform stored by OnHairStyleToolClick, so that click must have happened first.
    /// </summary>
    public void OnHairStyleIconClickCloseCallBack()
    {
        TickController.Instance.AddTo(m_hairStyleToolTF);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    public void OnHeadwearToolClick(Transform tool)
    {
        if(null == m_headwearToolTF)
        {
            m_headwearToolTF = tool;
        }
        Lv2UIController spaUI = m_spaUI as Lv2UIController;
        spaUI.ShowHeadwearIcons();

        if (!m_headwearToolHadPlay)
        {
            GameAudio.Instance.PlayVO(22);
            m_headwearToolHadPlay = true;
        }
    }

    public void OnHeadwearIconClick(int index)
    {
        // Set when a hair sprite has already been reloaded here, which skips the plain reload at
        // the end.
        bool dontCome = false;
        m_headwearndex = index;
        DatabaseKit.SaveIndex("HEADWEAR_INDEX", index);
        // Index 0 removes the headwear; hair 2 or 7 goes back to its plain sprite, and any other
        // hair is left as it is.
        if (index == 0)
        {
            m_headwear.enabled = false;
            if(m_hairIndex == 2 || m_hairIndex == 7)
            {
                dontCome = true;
                string url1 = StringKit.CombineString("Lv2/hair/faxing_", m_hairIndex.ToString(), ".png");
                StartCoroutine(LoadSpriteAndReplace(url1, m_hair, tex =>
                {
                }));
            }
            return;
        }
        else
        {
            string url = StringKit.CombineString("Lv2/headwear/tool_headdress_", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(url, m_headwear, tex =>
            {
                // The headwear renderer is enabled only after its new sprite loads, so the old
                // sprite is not shown in between.
                m_headwear.enabled = true;
            }));
            // Example: headwear 3 with hair 2 loads "faxing_2_1.png", while headwear 5 with hair 2
            // falls through and reloads plain "faxing_2.png", undoing an earlier alternate.
            if (index == 3 || index == 7)
            {
                if (m_hairIndex == 2 || m_hairIndex == 7)
                {
                    dontCome = true;
                    string url1 = StringKit.CombineString("Lv2/hair/faxing_", m_hairIndex.ToString(), "_1.png");
                    StartCoroutine(LoadSpriteAndReplace(url1, m_hair, tex =>
                    {
                    }));
                }
            }
        }

        if(!dontCome)
        {
            string url2 = StringKit.CombineString("Lv2/hair/faxing_", m_hairIndex.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(url2, m_hair, tex =>
            {
            }));
        }

        
    }

    public void OnHeadwearIconClickCloseCallBack()
    {
        TickController.Instance.AddTo(m_headwearToolTF);
        BaseSalonManager.Instance.CheckLevelFinish();
    }

    public void OnBraidToolClick(Transform tool)
    {
        // Opens the braid popup; its close delegate ignores the finish flag and reads the chosen
        // style from the popup.
        var aCtrl = BasePopUp.Show<BraidPopupGameController>("BraidPopupGame", tool);
		aCtrl.SetCloseDelegate((bool finish) =>
        {
            int index = aCtrl.m_selectIndex;
            // Uses the last (state3) slide of the chosen style as the braid shown on the model,
            // and activates it and plays clip 24 only after the sprite loads.
            string url2 = StringKit.CombineString("Lv2/braid_popup/slide/", index.ToString(), "/state3_", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(url2, m_braid, tex =>
            {
                m_braid.gameObject.SetActive(true);
                GameAudio.Instance.PlayVO(24);
            }));
            TickController.Instance.AddTo(tool);
            BaseSalonManager.Instance.CheckLevelFinish();
            DatabaseKit.SaveIndex("BRAID_INDEX", index);
        });
    }
}
