/*
 * Salon level 1 manager: it puts its preloaded sprites on the scene renderers and answers the base
 * class hooks with a tick count of 5, no automatic scene lock, and its analytics scene name. When
 * the level finishes, it unlocks map level 1, shows the finish menu with a star burst and sound,
 * and loads Map after 2 s.
 */
using UnityEngine;
using System.Collections;

public class Lv1Manager : BaseSalonManager
{
    public ParticleSystem m_starBlinkSmall;

    #region 预加载额外定义的变量
    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_model;
	public SpriteRenderer m_towel;
	public SpriteRenderer m_water;
    #endregion


    protected override void LoadSceneImages()
    {
        m_bg.sprite = BasePageManager.loadedSprite["Lv1/bg.png"];
        m_model.sprite = BasePageManager.loadedSprite["Lv1/model/model.png"];
		m_towel.sprite = BasePageManager.loadedSprite ["Lv1/model/towel.png"];
		m_water.sprite = BasePageManager.loadedSprite ["Lv1/model/water.png"];
    }
    protected override int LevelFinishNeedTickCount()
	{
		// Returns 5 as this level's finish tick count.
		return 5;
	}

	/// <summary>
	/// Runs the finish sequence directly, without reaching the tick count.
	/// </summary>
	public void Test()
	{
		LevelFinishNeedTickCallBack();
	}

	protected override void LevelFinishNeedTickCallBack()
	{
        Debug.Log("####  lv1 finish  ####");

        UnlockManager.instance.SetMapLevelUnlock(1);
		uiController.ShowMenuListFinish();
        // Moves the star particle onto the menu's finish button before playing it.
        m_starBlinkSmall.transform.position = uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
        m_starBlinkSmall.Play();
        GameAudio.Instance.PlayToolComplete();
        StartCoroutine(LevelFinishNeedTickCallBackAnim());
	}

    private IEnumerator LevelFinishNeedTickCallBackAnim()
    {	
		// The 2 s wait lets the finish effects play before the map loads.
		yield return new WaitForSeconds(2);
        Loading.Create("Map", 0);
    }
    protected override bool IsAutoShowSceneLocking() {
		return false;
	}
	protected override string SceneName() {
		return GameConfig.GASceneName (GameConfig.SceneName.Lv1);
	}
}
