/*
 * Checks AdManager's MoPub, AdMob and Unity Ads calls by matching and counting the lines they
 * write to the captured log. The constructor first resets the static ad and preference state that
 * GameTest does not reset, so each test starts with nothing loaded and ads allowed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
	public AdTests ()
	{
		AdManager.AD_COUNT = 0;
		AdManager.interstitial = null;
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.CLOSED;
		PreferenceManager.AdsRemoved = false;
	}

	/// <summary>
	/// Regex.Escape makes the dots and other symbols in a line match literally, so the result is
	/// the number of times that exact text appears anywhere in the log.
	/// </summary>
	int Count (string line)
	{
		return Regex.Matches (Log, Regex.Escape (line)).Count;
	}

	[Fact]
	public void MoPubShowsTheUnitItLoaded ()
	{
		AdManager.LoadMopub ();
		Assert.Equal (MoPubManager.INTERSTITIAL_STATES.LOADING, MoPubManager.INTERSTITIAL_AD_STATE);
		Run (0.1f);
		AdManager.ShowMopub ();
		Assert.Contains ("MoPub: show " + AdManager.MP_VIDEO, Log);
		Assert.Equal (MoPubManager.INTERSTITIAL_STATES.CLOSED, MoPubManager.INTERSTITIAL_AD_STATE);

		AdManager.LoadMopub ();
		Run (0.1f);
		AdManager.ShowMopub ();
		Assert.Contains ("MoPub: show " + AdManager.MP_AllInterstitial, Log);

		// Counts span the whole log, so the two video requests include the one made by the first
		// load in this test.
		AdManager.LoadMopub ();
		AdManager.LoadMopub ();
		Assert.Equal (2, Count ("MoPub: request " + AdManager.MP_VIDEO));
		Assert.Equal (1, Count ("MoPub: request " + AdManager.MP_AllInterstitial));
		Run (0.1f);
		AdManager.ShowMopub ();
		Assert.Equal (2, Count ("MoPub: show " + AdManager.MP_VIDEO));
	}

	[Fact]
	public void AdMobShowsALoadedAdAndRequestsTheNext ()
	{
		// Two shows with nothing loaded and one explicit request must each log a request before
		// any frame runs, giving three requests and no show.
		AdManager.ShowAdmobInterstitial ();
		AdManager.RequestAdMobInterstitial ();
		AdManager.ShowAdmobInterstitial ();
		Assert.Equal (3, Count ("AdMob: request"));
		Assert.DoesNotContain ("AdMob: show", Log);
		Run (0.1f);
		// After three frames the ad has loaded: showing it logs one show and, in the same call, a
		// fourth request for the next ad.
		AdManager.ShowAdmobInterstitial ();
		Assert.Equal (1, Count ("AdMob: show " + AdManager.AdMob_AllInterstitial));
		Assert.Equal (4, Count ("AdMob: request"));
	}

	[Fact]
	public void NothingIsRequestedOnceAdsAreRemoved ()
	{
		PreferenceManager.AdsRemoved = true;
		AdManager.LoadMopub ();
		AdManager.RequestAdMobInterstitial ();
		AdManager.ShowAdmobInterstitial ();
		Run (0.1f);
		AdManager.ShowMopub ();
		Assert.DoesNotContain ("MoPub:", Log);
		Assert.DoesNotContain ("AdMob:", Log);
	}

	[Fact]
	public void UnityAdsInitialiseAndUpsightIsFound ()
	{
		AdManager.LoadUnityAds ();
		Assert.Contains ("Unity Ads: initialize " + AdManager.gameId, Log);
		Assert.Contains ("GA: UnityAds:AdLoadCall", Log);
		// The Upsight object is created after LoadUnityAds, yet AdManager.upSightAdmanager must
		// hold the same component, found by its UpsightManager tag.
		var upsight = new GameObject ("Upsight") { tag = "UpsightManager" }.AddComponent<UpsightAdmanager> ();
		Assert.Same (upsight, AdManager.upSightAdmanager);
	}
}
