/*
    Lv3: drill the face massage after two oil jump
*/
using UnityEngine;
using System.Collections;

public class Lv3Manager : BaseSalonManager {
    
    /// <summary>
    /// Positioned over the menu's finish button when the level completes; Lv3ViewController also
    /// moves and replays it on each finished exfoliant area.
    /// </summary>
    public ParticleSystem m_starBlinkSmall;  /* from editor */
        
    // overried functions

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    
    protected override void LoadSceneImages() {
        m_bg.sprite = BasePageManager.loadedSprite["Lv3/bg.png"];
    }
    
    /// <summary>
    /// Five ticks, one from each step in Lv3ViewController that calls TickController.Instance.AddTo
    /// before CheckLevelFinish: foam clean, exfoliant, cream, oil and stones.
    /// </summary>
    protected override int LevelFinishNeedTickCount() {
        return 5;
    }
    
    protected override void LevelFinishNeedTickCallBack() {
        Debug.Log("####  lv3 finish  ####");
        UnlockManager.instance.SetMapLevelUnlock(3);
        uiController.ShowMenuListFinish();
        m_starBlinkSmall.transform.position = uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
        // The rate popup opens two seconds later, after the star burst and sound have started.
        StartCoroutine(LevelFinishNeedTickCallBackAnim());
    }
    IEnumerator LevelFinishNeedTickCallBackAnim() {
        yield return new WaitForSeconds(2f);
        ShowRateus();
    }
    
    protected override void OnCloseRateusCallBack(bool finish) {
        // Returns to the Map scene whether or not the popup reports finish.
        Loading.Create("Map", 0f);
    }

    // lv3 need rateus popup and scene locking screen when reomve popup, so override
    protected override bool IsAutoShowSceneLocking() {
        return false;
    }

    protected override string SceneLockingString() {
        return "scene_lock_3";
    }
    
    protected override string SceneName() {
        return GameConfig.GASceneName(GameConfig.SceneName.Lv3);
    }
}
