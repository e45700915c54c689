// Stand-in for the Google Mobile Ads SDK's event arguments.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// Carries nothing here: no native ads are loaded by the stand-in.
	public class CustomNativeEventArgs : EventArgs
	{
	}
}
