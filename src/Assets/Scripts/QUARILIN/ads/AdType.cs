/// <summary>
/// The kind of ad PluginManager reports when an ad goes away.
/// </summary>
public enum AdType
{
	AdTypeInterstitialAds
}
