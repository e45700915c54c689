// Stand-in for the Google Mobile Ads SDK: the host's switches and the ads created so far (no SDK counterpart).
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds
{
	public static class AdStandIn
	{
		// When true, a load that completes raises OnAdFailedToLoad instead of OnAdLoaded.
		public static bool FailLoads;

		// The message a failed load gives.
		public const string FailureMessage = "No fill";

		// Every BannerView and InterstitialAd created, oldest first.
		public static readonly List<BannerView> Banners = new List<BannerView>();
		public static readonly List<InterstitialAd> Interstitials = new List<InterstitialAd>();

		public static BannerView LastBanner
		{
			get { return Banners.Count == 0 ? null : Banners[Banners.Count - 1]; }
		}

		public static InterstitialAd LastInterstitial
		{
			get { return Interstitials.Count == 0 ? null : Interstitials[Interstitials.Count - 1]; }
		}

		// Forgets the ads created and lets loads succeed again.
		public static void Reset()
		{
			FailLoads = false;
			Banners.Clear();
			Interstitials.Clear();
		}
	}
}
