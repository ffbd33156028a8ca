/*
 * Level-six salon manager: it fills the background and model sprites from the shared preloaded
 * sprite table and reports 8 as the tick count needed to finish. On finish it unlocks map level 6,
 * shows the finished menu, plays a star burst and a sound at the finish button, then loads the Map
 * scene after two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lv6Manager: BaseSalonManager
{
	public ParticleSystem m_starBlinkSmall;

	[Header("预加载额外定义的变量")]
	public SpriteRenderer	m_bg;
	public SpriteRenderer	m_model;

	protected override void LoadSceneImages()
	{
		m_bg.sprite = BasePageManager.loadedSprite["Lv6/bg.png"];
		m_model.sprite = BasePageManager.loadedSprite["Lv6/model.png"];
	}

	protected override int LevelFinishNeedTickCount()
	{
		return 8;
	}

	protected override void LevelFinishNeedTickCallBack()
	{
		Debug.Log("####  lv6 finish  ####");

		#region 解锁逻辑
		UnlockManager.instance.SetMapLevelUnlock(6);
		#endregion

		uiController.ShowMenuListFinish();

		// Moves the particle system onto the menu's finish button so the burst plays there.
		m_starBlinkSmall.transform.position  = uiController.m_menuList.GetComponent<MenuListController>().m_finishBtn.position;
		m_starBlinkSmall.Play();
		GameAudio.Instance.PlayToolComplete();

		StartCoroutine(LevelFinishNeedTickCallBackAnim());
	}

	IEnumerator LevelFinishNeedTickCallBackAnim()
	{
		// The two-second wait lets the burst and sound play before the Map scene loads.
		yield return new WaitForSeconds(2);

		Loading.Create("Map", 0);
	}






	protected override bool IsAutoShowSceneLocking(){	return false; } // 是否自动弹出场景解锁信息
	protected override string SceneLockingString(){ return "scene_lock_6"; }
	protected override string SceneName(){return GameConfig.GASceneName(GameConfig.SceneName.Lv6); }
}
