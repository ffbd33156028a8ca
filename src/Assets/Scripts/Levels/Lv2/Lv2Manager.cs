/*
 * Level 2 manager. It assigns the scene sprites from the preloaded sprite cache and declares that
 * the level needs five ticks. When those ticks are reached it unlocks map level 2, shows the menu
 * finish state and plays a star burst on the finish button, then after two seconds loads the "Map"
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lv2Manager : BaseSalonManager {

    public ParticleSystem m_starBlinkSmall;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_model;
    public SpriteRenderer m_hair1;
    public SpriteRenderer m_hair2;
    public SpriteRenderer m_hair3;
    public SpriteRenderer m_water;

    protected override void LoadSceneImages ()
    {
        // Indexes the loaded-sprite dictionary directly, so each of these paths must already be
        // preloaded or a KeyNotFoundException is thrown.
        m_bg.sprite = BasePageManager.loadedSprite["Lv2/bg.png"];
        m_model.sprite = BasePageManager.loadedSprite["Lv2/model.png"];
        m_hair1.sprite = BasePageManager.loadedSprite["Lv2/hair1.png"];
        m_hair2.sprite = BasePageManager.loadedSprite["Lv2/hair2.png"];
        m_hair3.sprite = BasePageManager.loadedSprite["Lv2/hair3.png"];
        m_water.sprite = BasePageManager.loadedSprite["Lv2/shuizhu.png"];

    }

    protected override int LevelFinishNeedTickCount()
    {
        // Matches the five steps Lv2ViewController ticks: foam clean, dryer, hair style, headwear
        // and braid.
        return 5;
    }

    protected override void LevelFinishNeedTickCallBack()
    {
        Debug.Log("####  lv2 finish  ####");
        UnlockManager.instance.SetMapLevelUnlock(2);
        uiController.ShowMenuListFinish();
        m_starBlinkSmall.transform.position = uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete(); 
        StartCoroutine(LevelFinishNeedTickCallBackAnim());
    }

    private IEnumerator LevelFinishNeedTickCallBackAnim()
    {
        // The 2 s delay lets the finish particle and sound play before the map loads.
        yield return new WaitForSeconds(2f);
        Loading.Create("Map", 0f);
    }

    protected override bool IsAutoShowSceneLocking()
    {
        return false;
    }

    protected override string SceneLockingString()
    {
        return "scene_lock_2";
    }

    protected override string SceneName()
    {
        return GameConfig.GASceneName(GameConfig.SceneName.Lv2);
    }
}
