/*
 * Level 7 salon manager. It fills the scene sprites from preloaded images and requires five ticks,
 * after which it starts the photo step instead of finishing. LevelFinishNeedTickCallBack2 performs
 * the finish: it unlocks map level 7, shows the finish menu with star particles and, two seconds
 * later, the rate-us popup, whose close loads the Map scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lv7Manager : global::BaseSalonManager
{
    public ParticleSystem m_starBlinkSmall;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_model;

    protected override void LoadSceneImages()
    {
        m_bg.sprite = loadedSprite["Lv7/bg.png"];
        m_model.sprite = loadedSprite["Lv7/model.png"];
    }

    protected override int LevelFinishNeedTickCount()
    {
        return 5;
    }

    /// <summary>
    /// Casts viewController to Lv7ViewController, so this level's view must be of that type.
    /// </summary>
    protected override void LevelFinishNeedTickCallBack()
    {
        ((Lv7ViewController)viewController).StartPhotoStep();
    }

    public void LevelFinishNeedTickCallBack2()
    {
        Debug.Log("####  lv7 finish  ####");
        UnlockManager.instance.SetMapLevelUnlock(7);
        this.uiController.ShowMenuListFinish();
        // The star particles are moved onto the finish button before playing.
        m_starBlinkSmall.transform.position = this.uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
        StartCoroutine(LevelFinishNeedTickCallBackAnim());
    }

    IEnumerator LevelFinishNeedTickCallBackAnim()
    {
        yield return new WaitForSeconds(2);
        ShowRateus();
    }

    protected override void OnCloseRateusCallBack(bool finish)
    {
        Loading.Create("Map", 0f);
    }

    protected override bool IsAutoShowSceneLocking()
    {
        return false;
    }

    protected override string SceneLockingString()
    {
        return "scene_lock_7";
    }

    protected override string SceneName()
    {
        return GameConfig.GASceneName(GameConfig.SceneName.Lv7);
    }
}
