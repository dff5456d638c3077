/*
 * Stand-in for the Google Mobile Ads plug-in: the client interfaces and the two Android clients
 * that GoogleMobileAdsClientFactory constructs. They load and show no ads.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public interface IAdListener { }

    public interface IGoogleMobileAdsBannerClient { }

    public interface IGoogleMobileAdsInterstitialClient { }
}

namespace GoogleMobileAds.Android
{
    public class AndroidBannerClient : IGoogleMobileAdsBannerClient
    {
        public AndroidBannerClient(IAdListener listener) { }
    }

    public class AndroidInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        public AndroidInterstitialClient(IAdListener listener) { }
    }
}
