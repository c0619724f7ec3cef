using GoogleMobileAds.Api;

/// <summary>
/// The banner under the screen, and the interstitial shown between runs.
/// </summary>
public static class AdController
{
    public static BannerView _BannerView { get; private set; }

    /// <summary>
    /// AppConfig.Initialize must run first, for the banner's unit ID.
    /// </summary>
    public static void Initialize()
    {
        _BannerView = new BannerView(AppConfig._AD_BannerID);
    }

    public static void Show_BannerView()
    {
        _BannerView.Show();
    }

    public static void Hide_BannerView()
    {
        _BannerView.Hide();
    }

    /// <summary>
    /// DebugInterstitial stands in for the interstitial ad.
    /// </summary>
    public static void Show_Interstitial()
    {
        DebugInterstitial.Open();
    }
}
