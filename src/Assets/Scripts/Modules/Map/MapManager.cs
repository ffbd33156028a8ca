/*
 * Drives the map page. Init fills the background and level images from preloaded sprites, starts
 * the view controller's preload and sets up the UI controller. When loading is removed, it either
 * starts the view's opening animation at once (coming from home) or, while ads are shown, raises a
 * shadow and waits for the interstitial removal event before animating. Level unlocking is passed
 * on to the view controller, and Awake publishes the instance for other map scripts.
 */
using UnityEngine;


public class MapManager : GamePageManager {

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened manager.
    /// </summary>
    public static MapManager Instance = null;

    [Header("STEP")]
    public TestStep m_testStep;
    public enum TestStep {
        None,
        LevelUnlockAll,
        LevelEnterDone
    }

    [Header("CONTROLLER")]
    public MapViewController viewController;
    public MapUIController uiController;

    public GameObject adsShadow;

    [Header("预加载额外定义的变量")]
    //背景图片
    public SpriteRenderer m_bg;
    //1-7关卡图片
    public SpriteRenderer m_lv1_1;
    public SpriteRenderer m_lv1_2;
    public SpriteRenderer m_lv2_1;
    public SpriteRenderer m_lv2_2;
    public SpriteRenderer m_lv3_1;
    public SpriteRenderer m_lv3_2;
    public SpriteRenderer m_lv4_1;
    public SpriteRenderer m_lv4_2;
    public SpriteRenderer m_lv5_1;
    public SpriteRenderer m_lv5_2;
    public SpriteRenderer m_lv6_1;
    public SpriteRenderer m_lv6_2;
    public SpriteRenderer m_lv7_1;
    public SpriteRenderer m_lv7_2;

    public static bool isHomeEnter = false;
    public Particle2DSystem m_unlockParticle;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        //测试用，强行清除，因为可能关闭的时候按下home，回来之后还是clear变量，不允许进入这种情况
        if (GameConfig.sceneStepTest == GameConfig.SceneStepTest.None)
        {
            // Clears the test step unless a scene step test is configured.
            m_testStep = TestStep.None;
        }

        LoadSceneImages();

        // The view controller's Init waits for its preload to finish; the handler is attached
        // before the preload starts.
        viewController.OnPreloaded += () => {
            viewController.Init();
        };
        viewController.StartPreLoad();
        uiController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        // The flag is cleared so only this one entry takes the shortcut: shadow hidden and
        // animation started immediately.
        if ( GameDataManager.Instance.isHomeToMap )
        {
            GameDataManager.Instance.isHomeToMap = false;
            ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Map), false);
            adsShadow.SetActive (false);

            viewController.StartCoroutine(viewController.StartAnim());
            return;
        }
        else
        {
            ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Map), true);

            // Without ad removal by purchase, the shadow stays up and the opening animation waits
            // for onAdsRemoveHandler.
            if (!PluginManager.Instance.IsAdRemovedByIAP)
            {
                adsShadow.SetActive (true);

                // Removing before adding leaves exactly one subscription, even if this runs again.
                PluginManager.Instance.OnAdsRemoveHandler -= onAdsRemoveHandler;
                PluginManager.Instance.OnAdsRemoveHandler += onAdsRemoveHandler;
            }
        }

    }

    private void onAdsRemoveHandler(AdType type)
    {
        // Reacts only to interstitial events, then unsubscribes so the animation starts once.
        if (type == AdType.AdTypeInterstitialAds)
        {
            adsShadow.SetActive(false);
            PluginManager.Instance.OnAdsRemoveHandler -= onAdsRemoveHandler;
            viewController.StartCoroutine(viewController.StartAnim());
        }
    }

    private void onAdsFailedHandler(AdType type)
    {
        if (type == AdType.AdTypeInterstitialAds)
        {
            adsShadow.SetActive(false);
            PluginManager.Instance.OnAdsRemoveHandler -= onAdsRemoveHandler;
            viewController.StartCoroutine(viewController.StartAnim());
        }
    }

    protected override void OnUnlockContents()
    {
    }

    protected override void OnUnlockLevels()
    {
        viewController.UnlockLevels();
    }

    void LoadSceneImages()
    {
        // Each level uses two sprites, its base image and the _1 variant, looked up by fixed keys
        // in the shared loaded set.
        m_bg.sprite = BasePageManager.loadedSprite["Map/bg_map.png"];
        m_lv1_1.sprite = BasePageManager.loadedSprite["Map/module1.png"];
        m_lv1_2.sprite = BasePageManager.loadedSprite["Map/module1_1.png"];
        m_lv2_1.sprite = BasePageManager.loadedSprite["Map/module2.png"];
        m_lv2_2.sprite = BasePageManager.loadedSprite["Map/module2_1.png"];
        m_lv3_1.sprite = BasePageManager.loadedSprite["Map/module3.png"];
        m_lv3_2.sprite = BasePageManager.loadedSprite["Map/module3_1.png"];
        m_lv4_1.sprite = BasePageManager.loadedSprite["Map/module4.png"];
        m_lv4_2.sprite = BasePageManager.loadedSprite["Map/module4_1.png"];
        m_lv5_1.sprite = BasePageManager.loadedSprite["Map/module5.png"];
        m_lv5_2.sprite = BasePageManager.loadedSprite["Map/module5_1.png"];
        m_lv6_1.sprite = BasePageManager.loadedSprite["Map/module6.png"];
        m_lv6_2.sprite = BasePageManager.loadedSprite["Map/module6_1.png"];
        m_lv7_1.sprite = BasePageManager.loadedSprite["Map/module7.png"];
        m_lv7_2.sprite = BasePageManager.loadedSprite["Map/module7_1.png"];
    }

}
