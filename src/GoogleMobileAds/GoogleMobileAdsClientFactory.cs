/*
 * Builds the Android implementations of the banner and interstitial ad clients, passing the
 * caller's listener straight to each; no other platform is ever selected here.
 */
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    internal class GoogleMobileAdsClientFactory
    {
        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener)
        {
                return new GoogleMobileAds.Android.AndroidBannerClient(listener);
        }

        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(IAdListener listener)
        {
                return new GoogleMobileAds.Android.AndroidInterstitialClient(listener);
        }
    }
}
