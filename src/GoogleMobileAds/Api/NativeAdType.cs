namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad with template customization rendering.
        /// </summary>
        CustomTemplate
    }
}
