// The banner ad's switch.
public class BannetTestController
{
	private const int kBannerAd = 2720;

	private static BannetTestController m_instance;

	public static BannetTestController Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new BannetTestController();
			}
			return m_instance;
		}
	}

	public void hide()
	{
		// Removes the banner under the same id that PluginManager uses; the first use also creates
		// the PluginManager object if none exists yet.
		PluginManager.Instance.adsPlugin.RemoveAd(kBannerAd);
	}
}
