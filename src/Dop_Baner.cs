/*
 * Shows a Google Mobile Ads unit chosen by typeGoogleMobileAds. For Banner, Start builds a smart
 * banner at the bottom, loads and shows it, and keeps this component alive across scene loads. For
 * Interstitial, Start only loads the ad. Calling Show on an interstitial just clears
 * IsClosePreView; Update then displays the ad on the first frame it is loaded and sets the flag
 * back. OnDestroy releases whichever ad object was created.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Dop_Baner : MonoBehaviour {
	
	public static Transform banerTransform;
	
	private InterstitialAd interstitial;
	private BannerView bannerView;
	private bool IsClosePreView;
	
	public TypeGoogleMobileAds typeGoogleMobileAds;
	
	private string key_baner = "ca-app-pub-0000000000000000/0000000000";
	private string key_Interstitial = "ca-app-pub-0000000000000000/1111111111";
	
	private bool isDel;
	
	void Awake () {
		IsClosePreView = true;
		isDel = false;
	}
	void Start () {
		if(!isDel){
			
			AdRequest request = new AdRequest.Builder().Build();
			if(typeGoogleMobileAds == TypeGoogleMobileAds.Banner)
			{
                bannerView = new BannerView(key_baner, AdSize.SmartBanner, AdPosition.Bottom);
				bannerView.LoadAd(request);		
				Show();
				DontDestroyOnLoad(this);
			}	
			else if(typeGoogleMobileAds == TypeGoogleMobileAds.Interstitial)
			{
				interstitial = new InterstitialAd(key_Interstitial); 
				// Load the interstitial with the request.
				interstitial.LoadAd(request);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if(typeGoogleMobileAds == TypeGoogleMobileAds.Interstitial)
		{	
			// Awake sets IsClosePreView to true, so no interstitial appears until Show is called.
			if(!IsClosePreView && interstitial.IsLoaded())
			{	
				interstitial.Show();
				IsClosePreView = true;
			}
		}
	}
	public bool Show()
	{
		bool res = false;
		if(typeGoogleMobileAds == TypeGoogleMobileAds.Banner)
		{
			if(bannerView != null)
			{
				bannerView.Show();
				res = true;
			}
		}
		if(typeGoogleMobileAds == TypeGoogleMobileAds.Interstitial)
		{
			res = true;
			IsClosePreView = false;
		}
		return res;
	}
	public void Hide()
	{
		if(typeGoogleMobileAds == TypeGoogleMobileAds.Banner)
		{
			if(bannerView != null)
			{
				bannerView.Hide();
			}
		}
	}
	public void MyDestroy() 
	{
		// Acts on the shared static banerTransform, not on this component's own ad objects.
		if(banerTransform != null)
		{
			Destroy(banerTransform.gameObject);
		}
	}
	void OnDestroy()
	{
		if(typeGoogleMobileAds == TypeGoogleMobileAds.Banner)
		{
			if(bannerView != null)
			{
				bannerView.Destroy();
			}
		}
		else if(typeGoogleMobileAds == TypeGoogleMobileAds.Interstitial)
		{
			if(interstitial != null)
			{
				interstitial.Destroy();
			}
		}
	}
}
