/*
 * Static helpers that start Unity Ads and run two interstitial paths, an AdMob one and a MoPub
 * one. Each path does nothing once PreferenceManager.AdsRemoved is set. The AdMob path keeps one
 * interstitial in a static field. A request replaces that instance, and a show either displays a
 * loaded ad and requests the next one when it closes, or just starts a request. The MoPub path
 * shares MoPubManager.INTERSTITIAL_AD_STATE between LoadMopub and ShowMopub, and a session counter
 * picks the video or the plain unit, so LoadMopub has to run before ShowMopub for each ad.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdManager {

	public const string AD_COUNT_PREFERENCE = "AD_COUNT_PREFERENCE";
	public const int SKIP_AD_TILL = 0;
	
	public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
	public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
	public const string TAPJOY_RECONNECT_ID = "YOUR_TAPJOY_RECONNECT_ID";

	public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
	public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
	public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
	public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	
	/// <summary>
	/// Session-only count of MoPub loads: a static field that starts at 0 with each process and is
	/// not written to preferences here.
	/// </summary>
	public static int AD_COUNT_SESSION = 0;

	public static bool TAPJOY_INIT = false;
	
	public const string PH_GAMELAUNCH = "game_launch";
	public const string PH_LEVEL_SELECT = "level_select";
	public const string PH_GAMERESUME = "game_resume";
	public const string PH_LEVELCOMPLETE = "level_complete";
	public const string PH_STOREOPEN = "store_open";
	public const string PH_MAINMENU = "main_menu";
	public const string PH_INAPPOPEN = "iap_open";
	
	public const int P_ANDROID = 0;
	public const int P_AMAZON = 1;
	public const int PLATFORM = 0;
	
	public static string gameId = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Initialises only where Advertisement.isSupported is true, and logs the analytics event for
	/// the call, not for a finished load.
	/// </summary>
	public static void LoadUnityAds () {
		if (Advertisement.isSupported) {
			Advertisement.Initialize (gameId);
			SingeltonBase<GAManager>.Instance.LogDesignEvent ("UnityAds:AdLoadCall");
		}
	}

	public const string MP_BannerAd = "YOUR_MOPUB_BANNER_AD_UNIT_ID";
	public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
	public const string MP_VIDEO = "YOUR_MOPUB_VIDEO_AD_UNIT_ID";

	
	public static GoogleMobileAds.Api.BannerView bannerView;
	public static GoogleMobileAds.Api.InterstitialAd interstitial;
	
	public static int AD_COUNT
	{
		get
		{
			return AD_COUNT_SESSION;
		}
		set
		{
			AD_COUNT_SESSION = value;
		}
	}
	
	/* ADMOB */
	public static void RequestAdMobInterstitial()
	{
		// LoadAd only starts the request, which is why ShowAdmobInterstitial checks IsLoaded
		// before showing anything.
		if(PreferenceManager.AdsRemoved)
		{
			return;
		}
		
		if(interstitial != null)
		{
			// Releases the old ad before the field is overwritten and the reference to it is lost.
			interstitial.Destroy();
		}
		
		interstitial = new InterstitialAd(AdMob_AllInterstitial);
		
		AdRequest request = new AdRequest.Builder().Build();
		
		interstitial.LoadAd (request);
		
		Debug.Log ("RequestAdMobInterstitial");
	}
	
	public static void ShowAdmobInterstitial()
	{
		if(PreferenceManager.AdsRemoved)
		{
			return;
		}
		
		// When no ad is ready, this call shows nothing and only starts a request, so a later call
		// can show the loaded ad.
		if(interstitial != null && interstitial.IsLoaded())
		{
			// The handler is attached to the instance being shown, and RequestAdMobInterstitial
			// then replaces that instance, so the next ad starts loading as soon as this one is
			// dismissed.
			interstitial.AdClosed += delegate(object sender, EventArgs e) {
				RequestAdMobInterstitial();
			};
			
			interstitial.Show ();
			Debug.Log ("ShowAdmonInterstitial");
		}
		else
		{
			RequestAdMobInterstitial();
		}
	}
	
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleAdLoaded event received.");
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UnityEngine.Debug.Log ("HandleFailedToReceiveAd event received with message: " + args.Message);
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleAdOpened event received");
	}
	
	void HandleAdClosing(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleAdClosing event received");
	}
	
	public void HandleAdClosed(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleAdClosed event received");
	}
	
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleAdLeftApplication event received");
	}
	
	//-------------//
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialLeftApplication event received");
	}
	
	public static UpsightAdmanager upSightAdmanager {
		// Searches the scene by tag on every read, so each access costs a lookup and needs an
		// object tagged UpsightManager to exist.
		get { return GameObject.FindGameObjectWithTag("UpsightManager").GetComponent<UpsightAdmanager>(); }
	}

	//Content Handling
	public static void ShowPHContent(string tag) {
		if(PreferenceManager.AdsRemoved == false)
		{
		}
	}
	
	/// <summary>
	/// Requests the plain unit only when the shared state is neither LOADED nor LOADING, so
	/// repeated calls don't stack requests. Setting LOADING right after the request makes the next
	/// call take the else branch.
	/// </summary>
	private static void LoadMopubInterstitial()
	{
		Debug.Log ("AD_LOG: ADManager.LoadMopubInterstitial");
		if(PreferenceManager.AdsRemoved == false)
		{
			if(MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.LOADED && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.LOADING)
			{
				Debug.Log ("AD_LOG: Loading Interstitial. Ad State: "+MoPubManager.INTERSTITIAL_AD_STATE);
				MoPubAndroid.requestInterstitialAd(MP_AllInterstitial, "");
				MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADING;
			}
			else
			{
				Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: "+MoPubManager.INTERSTITIAL_AD_STATE);
			}
		}
		
	}
	
	/// <summary>
	/// Same guard as LoadMopubInterstitial but requests the video unit. Both units share the one
	/// INTERSTITIAL_AD_STATE, so only one of them can be pending or ready at a time.
	/// </summary>
	private static void LoadMopubVideo()
	{
		Debug.Log ("AD_LOG: ADManager.LoadMopubVideo");
		if(PreferenceManager.AdsRemoved == false)
		{
			if(MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.LOADED && MoPubManager.INTERSTITIAL_AD_STATE != MoPubManager.INTERSTITIAL_STATES.LOADING)
			{
				Debug.Log ("AD_LOG: Loading Interstitial. Ad State: "+MoPubManager.INTERSTITIAL_AD_STATE);
				MoPubAndroid.requestInterstitialAd(MP_VIDEO, "");
				MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADING;
			} else
			{
				Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: "+MoPubManager.INTERSTITIAL_AD_STATE);
			}
		}
	}
	
	private static void ShowMopubContent () {
		Debug.Log("AD_LOG: ADManager.ShowMopubContent");
		// With count 4, 4 % 3 is 1, so the plain unit is shown; with count 6 the video unit is
		// shown. In either branch nothing happens unless the state is LOADED, a value the code
		// here never sets itself.
		if(AD_COUNT == 1 || AD_COUNT % 3 == 0){
			if(MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.LOADED)
			{
				Debug.Log("AD_LOG: ADManager.ShowMopubContent -> ShowVideo");
				MoPubAndroid.showInterstitialAd(MP_VIDEO);	
				// Setting CLOSED right after the show lets the next LoadMopub pass its guard and
				// request another ad.
				MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.CLOSED;
			}
		}
		else{
			if(MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.LOADED)
			{
				Debug.Log("AD_LOG: ADManager.ShowMopubContent -> ShowInterstitial");
				MoPubAndroid.showInterstitialAd(MP_AllInterstitial);
				MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.CLOSED;
			}
		}
	}
	
	public static void ShowMopub () {
		Debug.Log("AD_LOG: ADManager.ShowMopub");
		
		ShowMopubContent();
	}
	
	public static void LoadMopub () {
		Debug.Log("AD_LOG: ADManager.LoadMopub");
		// The count goes up only for a new load, so the unit that ShowMopubContent picks is the one
		// that was loaded. The first load in a session sees 1 and requests video.
		if(MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.LOADED || MoPubManager.INTERSTITIAL_AD_STATE == MoPubManager.INTERSTITIAL_STATES.LOADING)
		{
			return;
		}
		AD_COUNT ++;
		if(AD_COUNT > 0)
		{
			// Counts 1, 3, 6, 9 and so on request the video unit, and 2, 4, 5, 7, 8 request the
			// plain one, so video comes first and then on every multiple of three.
			if(AD_COUNT == 1 || AD_COUNT % 3 == 0)
			{
				Debug.Log("AD_LOG: ADManager.LoadMopub -> LoadMopubVideo");
				LoadMopubVideo ();
			}
			else
			{
				Debug.Log("AD_LOG: ADManager.LoadMopub -> LoadMopubInterstitial");
				LoadMopubInterstitial();
			}
		}
	}
}
