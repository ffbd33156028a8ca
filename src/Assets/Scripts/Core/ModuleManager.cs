// Entering a module (scene): reported to analytics, and an interstitial asked for where the caller wants one.
public class ModuleManager
{
	private static ModuleManager m_instance;

	private AnalyticsSDKScript m_analytics = new AnalyticsSDKScript();

	public static ModuleManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ModuleManager();
			}
			return m_instance;
		}
	}

	public void EnterModule(string moduleName, bool showInterstitial)
	{
		m_analytics.SendScreenEvent(moduleName);
		if (showInterstitial)
		{
			PluginManager.Instance.ShowInterstitial();
		}
	}
}
