// Stands in for the Google Mobile Ads (AdMob) plugin: a blank interstitial, loaded on the next frame and closed as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView { }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed = delegate { };

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob: request " + adUnitId);
			Engine.NextFrame(() => loaded = true);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Destroy()
		{
			loaded = false;
		}

		public void Show()
		{
			Debug.Log("AdMob: show " + adUnitId);
			loaded = false;
			AdClosed(this, EventArgs.Empty);
		}
	}
}
