using System.Collections;
using UnityEngine;

// A salon level: starts its view and UI once their images are in, counts the ticks of the finished steps and
// runs the level's end once they are all done.
public class BaseSalonManager : GamePageManager
{
	public static BaseSalonManager Instance;

	public BaseSalonView viewController;
	public BaseSalonUI uiController;

	[Header("Particles")]
	public ParticleSystem m_fullParticle;
	public ParticleSystem m_partParticle;

	private int m_finishedRound = -1;

	void Awake()
	{
		Instance = this;
	}

	protected override void Init()
	{
		TickController.Instance.ResetCount();
		LoadSceneImages();

		viewController.OnPreloaded += delegate {
			viewController.Init();
		};
		viewController.StartPreLoad();

		uiController.OnPreloaded += delegate {
			uiController.Init();
		};
		uiController.StartPreLoad();
	}

	protected override void OnLoadingRemoved()
	{
		ModuleManager.Instance.EnterModule(SceneName(), false);
		if (IsAutoShowSceneLocking() && !UnlockManager.instance.GetItemUnLockStatus_after24h_levelPackage_withId(SceneLockingString()))
		{
			ShowSceneLocking();
		}
		OnStart();
	}

	protected virtual void OnStart()
	{
		viewController.OnStart();
		uiController.OnStart();
	}

	// the full-screen lock over a level bought with all levels, or opened by a video for 24 h
	void ShowSceneLocking()
	{
		Transform t = Instantiate(Resources.Load<Transform>("ScenLocked"));
		t.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
		t.GetComponent<ScenLockedController>().unlockId = SceneLockingString();
	}

	protected virtual void LoadSceneImages()
	{
	}

	protected virtual int LevelFinishNeedTickCount()
	{
		return 5;
	}

	protected virtual void LevelFinishNeedTickCallBack()
	{
	}

	protected virtual bool IsAutoShowSceneLocking()
	{
		return true;
	}

	protected virtual string SceneLockingString()
	{
		return "";
	}

	protected virtual string SceneName()
	{
		return "";
	}

	protected virtual void OnCloseRateusCallBack(bool finish)
	{
	}

	protected override void OnUnlockContents()
	{
		uiController.UnlockContents();
	}

	// once the ticks reach the level's count; again after TickController.ResetCount
	public void CheckLevelFinish()
	{
		TickController ticks = TickController.Instance;
		if (ticks.count >= LevelFinishNeedTickCount() && m_finishedRound != ticks.round)
		{
			m_finishedRound = ticks.round;
			LevelFinishNeedTickCallBack();
		}
	}

	public void ShowFullParticle(bool playSound = false)
	{
		m_fullParticle.Play();
		if (playSound)
		{
			GameAudio.Instance.PlayToolComplete();
		}
	}

	public void ShowPartParticle(Vector3 position, bool playSound)
	{
		m_partParticle.transform.position = position;
		m_partParticle.Play();
		if (playSound)
		{
			GameAudio.Instance.PlayToolComplete();
		}
	}

	// the rate-us popup, unless already rated; OnCloseRateusCallBack however it closes
	public void ShowRateus()
	{
		if (PlayerPrefs.GetInt("RateUsClicked", 0) == 1)
		{
			OnCloseRateusCallBack(true);
			return;
		}
		RateUsPopUp popup = BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
		popup.onCloseEvent.AddListener(delegate {
			OnCloseRateusCallBack(UnlockManager.instance.GetRateused());
		});
	}
}
