// Stands in for the MoPub plugin: a blank interstitial, reported loaded on the next frame and closed as soon as it is shown.
using UnityEngine;

public class MoPubManager
{
	public enum INTERSTITIAL_STATES { CLOSED, LOADING, LOADED }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE;
}

public static class MoPubAndroid
{
	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		Debug.Log("MoPub: request " + adUnitId);
		Engine.NextFrame(() => MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADED);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Debug.Log("MoPub: show " + adUnitId);
	}
}
