namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
    /// This interface represents an AdLoader.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Event to handle ad failed to load scenarios.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Event raised when a custom native template has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad.
        /// </summary>
        /// <param name="request">Google Mobile Ads Request.</param>
        void LoadAd(AdRequest request);
    }
}
