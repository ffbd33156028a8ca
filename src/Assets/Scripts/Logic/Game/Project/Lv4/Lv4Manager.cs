/*
  Lv4: skin care, remove oil & remove loxo, cream beauty, hot lazhi, oclusal.
 */

using UnityEngine;
using System.Collections;

public class Lv4Manager : BaseSalonManager {

    /// <summary>
    /// Moved onto the menu's finish button and played when the level completes.
    /// </summary>
    public ParticleSystem m_starBlinkSmall;  /* from editor */

    /* override function */

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_model;

    protected override void LoadSceneImages() {
        m_bg.sprite = BasePageManager.loadedSprite["Lv4/bg.png"];
        // Background and model sprites both come from the preloaded sprite table.
        m_model.sprite = BasePageManager.loadedSprite["Lv4/model.png"];
    }
    
    protected override int LevelFinishNeedTickCount() {
        // Five ticks are needed for this level.
        return 5;
    }
    
    protected override void LevelFinishNeedTickCallBack() {
        Debug.Log("####  lv4 finish  ####");
        UnlockManager.instance.SetMapLevelUnlock(4);
        uiController.ShowMenuListFinish();
        m_starBlinkSmall.transform.position = uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
        StartCoroutine(LevelFinishNeedTickCallBackAnim());
    }
    
    IEnumerator LevelFinishNeedTickCallBackAnim() {
        yield return new WaitForSeconds(2f);
        // Unlike Lv3, there is no rate popup: two seconds after the star burst, the Map scene
        // loads.
        Loading.Create("Map", 0f);
    }

    protected override bool IsAutoShowSceneLocking() {
        return false;
    }

    protected override string SceneLockingString() {
        return "scene_lock_4";
    }
    
    protected override string SceneName() {
        return GameConfig.GASceneName(GameConfig.SceneName.Lv4);
    }
}
