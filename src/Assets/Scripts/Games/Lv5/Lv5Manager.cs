/*
 * Drives level 5 in two phases. The hand phase uses the inherited view and UI controllers. The
 * foot phase uses a second pair that is preloaded and initialised during Init but stays inactive
 * until SwitchFootView. That switch sets m_isFootView, resets the tick counter and animates from
 * one pair to the other. The level-finish callback branches on the flag: the hand phase reveals
 * the next button, and the foot phase unlocks map level 5 and then loads the Map scene.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Lv5Manager : BaseSalonManager
{
    public ParticleSystem m_starBlinkSmall;
    /// <summary>
    /// Read and set by the nail popup, so its voice line plays once per manager instance.
    /// </summary>
    public bool m_popupHadPlayVoice;
    
    public Lv5ViewController2 viewController2;
    public Lv5UIController2 uiController2;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_bg2;
    public SpriteRenderer m_hand;
    public SpriteRenderer m_handWhite;
    public SpriteRenderer m_handcover;
    public SpriteRenderer m_handZhouwen;
    public SpriteRenderer m_handQuzhoushui;

    public SpriteRenderer m_foot;
    public SpriteRenderer m_footWhite;
    public SpriteRenderer m_footcover;
    public SpriteRenderer m_footZhouwen;
    public SpriteRenderer m_footQuzhoushui;
    bool m_isFootView;

    protected override void LoadSceneImages()
    {
        m_bg.sprite = BasePageManager.loadedSprite["Lv5/bg_hand.png"];
        m_bg2.sprite = BasePageManager.loadedSprite["Lv5/bg_foot.png"];
        m_hand.sprite = BasePageManager.loadedSprite["Lv5/hand/hand.png"];
        m_handWhite.sprite = BasePageManager.loadedSprite["Lv5/hand/handwhite.png"];
        m_handcover.sprite = BasePageManager.loadedSprite["Lv5/hand/cover/1.png"];
        m_handZhouwen.sprite = BasePageManager.loadedSprite["Lv5/hand/zhouwen.png"];
        m_handQuzhoushui.sprite = BasePageManager.loadedSprite["Lv5/hand/quzhoushui.png"];

        m_foot.sprite = BasePageManager.loadedSprite["Lv5/foot/foot.png"];
        m_footWhite.sprite = BasePageManager.loadedSprite["Lv5/foot/footwhite.png"];
        m_footcover.sprite = BasePageManager.loadedSprite["Lv5/foot/cover/1.png"];
        m_footZhouwen.sprite = BasePageManager.loadedSprite["Lv5/foot/zhouwen.png"];
        m_footQuzhoushui.sprite = BasePageManager.loadedSprite["Lv5/foot/quzhoushui.png"];
    }

    protected override void Init()
    {
        base.Init();
        // Each second-pair controller is initialised from its OnPreloaded handler, which is
        // attached before StartPreLoad so a completion raised during that call is not missed.
        viewController2.OnPreloaded += delegate {
            viewController2.Init();
        };
        viewController2.StartPreLoad();

        uiController2.OnPreloaded += delegate {
            uiController2.Init();
        };
        uiController2.StartPreLoad();
    }

    protected override void OnStart()
    {
        // Only the hand pair starts here; the foot pair's OnStart waits until the end of
        // SwitchFootViewAnim.
        viewController.OnStart();
        uiController.OnStart();
    }

    public void SwitchFootView()
    {
        m_isFootView = true;

        // The tick count is reset so foot-phase progress counts from zero.
        TickController.Instance.ResetCount();

        StartCoroutine(SwitchFootViewAnim());
    }

    IEnumerator SwitchFootViewAnim()
    {
        // Input stays blocked for the one-second transition. The hand view slides to x = -10 while
        // the foot model slides from x = 10 to 0 over the same second; only then is the hand view
        // deactivated and the foot pair started.
        BlockLayer.Show("BlockLayer2");

        var vc = viewController as Lv5ViewController;
        vc.transform.DOLocalMoveX(-10, 1f);
        uiController.gameObject.SetActive(false);
        viewController2.gameObject.SetActive(true);
        uiController2.gameObject.SetActive(true);
        viewController2.m_footModel.SetLocalPosX(10);
        viewController2.m_footModel.DOLocalMoveX(0, 1f);
        yield return new WaitForSeconds(1f);

        viewController.gameObject.SetActive(false);

        viewController2.OnStart();
        uiController2.OnStart();
        BlockLayer.Remove();
    }

    protected override int LevelFinishNeedTickCount()
    {
        // The base class gets 5 as the tick count for completion, and it is the same in both
        // phases.
        return 5;
    }

    void LevelFinishNeedTickCallBack_Hand()
    {
        Debug.Log("####  hand finish ####");
        (uiController as Lv5UIController).ShowNextBtn();
    }

    public void LevelFinishNeedTickCallBack_Foot()
    {
        Debug.Log("####  lv5 finish 1 ####");

        UnlockManager.instance.SetMapLevelUnlock(5);
        uiController2.ShowMenuListFinish();
        // The star effect is moved onto the foot menu list's finish button before it plays.
        m_starBlinkSmall.transform.position = uiController2.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();

        StartCoroutine(LevelFinishNeedTickCallBackAnim());
    }

    IEnumerator LevelFinishNeedTickCallBackAnim()
    {
        // The Map scene loads two seconds after the foot phase finishes.
        yield return new WaitForSeconds(2f);
        Loading.Create("Map");
    }

    protected override void LevelFinishNeedTickCallBack()
    {
        if (!m_isFootView)
        {
            LevelFinishNeedTickCallBack_Hand();
        }
        else
        {
            LevelFinishNeedTickCallBack_Foot();
        }
    }

    protected override bool IsAutoShowSceneLocking()
    {
        return false;
    }

    protected override string SceneLockingString()
    {
        return "scene_lock_5";
    }

    protected override void OnUnlockContents()
    {
        // Only controllers whose GameObject is active are refreshed, so after the switch the
        // inactive hand UI is skipped.
        if (uiController.gameObject.activeSelf)
        {
            uiController.UnlockContents();
        }

        if (uiController2.gameObject.activeSelf)
        {
            uiController2.UnlockContents();
        }
    }

    protected override string SceneName()
    {
        return GameConfig.GASceneName(GameConfig.SceneName.Lv5);
    }
}
