// Stand-in for the Google Mobile Ads plug-in (the ad service is not rebuilt): requests, the banner and the interstitial hand every call to a stand-in ad client.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class BannerView {
		IGoogleMobileAdsBannerClient client = new AdClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			client.CreateBannerView(adUnitId, adSize, position);
		}
		public void LoadAd(AdRequest request) {
			client.LoadAd(request);
		}
		public void Show() {
			client.ShowBannerView();
		}
		public void Hide() {
			client.HideBannerView();
		}
		public void Destroy() {
			client.DestroyBannerView();
		}
	}

	public class InterstitialAd {
		IGoogleMobileAdsInterstitialClient client = new AdClient();

		public InterstitialAd(string adUnitId) {
			client.CreateInterstitialAd(adUnitId);
		}
		public void LoadAd(AdRequest request) {
			client.LoadAd(request);
		}
		public bool IsLoaded() {
			return client.IsLoaded();
		}
		public void Show() {
			client.ShowInterstitial();
		}
		public void Destroy() {
			client.DestroyInterstitial();
		}
	}
}
