/*
 * Interface for a platform full-screen interstitial ad client. It creates the ad for an ad unit
 * and loads it from a request. It reports whether the ad is ready, shows it and destroys it.
 */
namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
