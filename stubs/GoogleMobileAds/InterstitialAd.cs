// Stand-in for the Google Mobile Ads SDK's InterstitialAd: a load completes on the next frame (fails when
// AdStandIn.FailLoads is set); a shown ad stays up until the host closes it with CloseByUser.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			AdUnitId = adUnitId;
			AdStandIn.Interstitials.Add(this);
		}

		public event EventHandler<EventArgs> OnAdClosed;

		// Host hooks: the ad's state and the calls made on it ("LoadAd", "Show", "Destroy").
		public string AdUnitId { get; }
		public bool Showing { get; private set; }
		public bool Destroyed { get; private set; }
		public readonly List<string> Calls = new List<string>();

		public void LoadAd(AdRequest request)
		{
			Calls.Add("LoadAd");
			Engine.NextFrame(() =>
			{
				if (!Destroyed && !AdStandIn.FailLoads)
				{
					loaded = true;
				}
			});
		}

		// True from the end of a successful load until the ad is shown.
		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Calls.Add("Show");
			if (loaded && !Destroyed)
			{
				loaded = false;
				Showing = true;
			}
		}

		public void Destroy()
		{
			Calls.Add("Destroy");
			Destroyed = true;
			loaded = false;
			Showing = false;
		}

		// The user closes the showing ad: raises OnAdClosed (host hook).
		public void CloseByUser()
		{
			if (!Showing)
			{
				return;
			}
			Showing = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
