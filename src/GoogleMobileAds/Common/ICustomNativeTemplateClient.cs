namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;
    using GoogleMobileAds.Api;

    /// <summary>
    /// This interface represents Custom Native Template.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the template Id for this custom native ad.
        /// </summary>
        /// <returns>The template string associated with this custom native ad</returns>
        string GetTemplateId();

        /// <summary>
        /// Retrieves and Asset by its name and type BinaryAsset.
        /// </summary>
        /// <returns>The Asset associated with the assetName string and the AssetType enum</returns>
        /// <param name="key">The asset name used as the key to retrieve the asset from the NativeAd</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Retrieves a list of available Asset names from a NativeAd.
        /// </summary>
        /// <returns>A list of strings associated with the CustomNativeAd Asset Names</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets a string value of the Asset.
        /// </summary>
        /// <returns>A string value of the Asset retrieved using the assetName string and the AssetType enum</returns>
        /// <param name="key">The asset name used as a key to retrieve the value from the NativeAd</param>
        string GetText(string key);

        /// <summary>
        /// Notifies the NativeAd of a user click event.
        /// </summary>
        /// <param name="assetName">Asset name of the asset clicked</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an Impression for this custom template ad.
        /// </summary>
        void RecordImpression();
    }
}
