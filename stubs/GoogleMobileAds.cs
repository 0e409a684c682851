// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: not the SDK. Ads load
// at once and print what they show; a rewarded video is watched to the end. Nothing is fetched.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) { Engine.output.WriteLine("[ad] banner " + position + " loaded (" + adUnitId + ")"); }

		public void Destroy() { }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Prints the ad, then the viewer closes it.</summary>
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.output.WriteLine("[ad] interstitial shown (" + adUnitId + ")");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		string adUnitId;
		bool loaded;

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>Loads, or fails when the ad unit id is empty.</summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = !string.IsNullOrEmpty(adUnitId);
			if (loaded)
			{
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			}
			else if (OnAdFailedToLoad != null)
			{
				OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
			}
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Plays the video to the end: opening, started, rewarded, closed; then it is used up.</summary>
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.output.WriteLine("[ad] rewarded video played (" + adUnitId + ")");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
