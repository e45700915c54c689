// Stand-in for the Google Mobile Ads SDK's BannerView: a load answers on the next frame (failing when
// AdStandIn.FailLoads is set); what the game asked of the banner is kept for the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
			Size = adSize;
			Position = position;
			AdStandIn.Banners.Add(this);
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		// Host hooks: the banner's state and the calls made on it ("LoadAd", "Show", "Hide", "SetPosition(Bottom)", "Destroy").
		public string AdUnitId { get; }
		public AdSize Size { get; }
		public AdPosition Position { get; private set; }
		// Not hidden: a banner shows its ad once loaded until Hide.
		public bool Visible { get; private set; } = true;
		public bool Loaded { get; private set; }
		public bool Destroyed { get; private set; }
		public readonly List<string> Calls = new List<string>();

		public void LoadAd(AdRequest request)
		{
			Calls.Add("LoadAd");
			Engine.NextFrame(() =>
			{
				if (Destroyed)
				{
					return;
				}
				if (AdStandIn.FailLoads)
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = AdStandIn.FailureMessage });
					return;
				}
				Loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Show()
		{
			Calls.Add("Show");
			Visible = true;
		}

		public void Hide()
		{
			Calls.Add("Hide");
			Visible = false;
		}

		public void SetPosition(AdPosition adPosition)
		{
			Calls.Add("SetPosition(" + adPosition + ")");
			Position = adPosition;
		}

		public void Destroy()
		{
			Calls.Add("Destroy");
			Destroyed = true;
			Visible = false;
		}
	}
}
