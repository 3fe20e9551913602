// Stand-in ad client (the ad service is not rebuilt): it serves no ads and only keeps the state that the host's screen prints.
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
	public class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient {
		// Every ad made in this run, for the screen.
		public static List<AdClient> All = new List<AdClient>();

		public string Kind;
		public AdPosition Position;
		public bool Loaded;
		public int Shown;
		public bool Hidden;
		public bool Destroyed;

		public AdClient() {
			All.Add(this);
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {
			Kind = "banner";
			Position = position;
		}
		public void CreateInterstitialAd(string adUnitId) {
			Kind = "interstitial";
		}
		public void LoadAd(AdRequest request) {
			Loaded = true;
		}
		public bool IsLoaded() {
			return Loaded && !Destroyed;
		}
		public void ShowBannerView() {
			Shown++;
			Hidden = false;
		}
		public void ShowInterstitial() {
			Shown++;
		}
		public void HideBannerView() {
			Hidden = true;
		}
		public void DestroyBannerView() {
			Destroyed = true;
		}
		public void DestroyInterstitial() {
			Destroyed = true;
		}
	}
}
