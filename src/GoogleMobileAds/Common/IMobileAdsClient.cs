namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for MobileAds. It defines methods that guarantee each platform that inherit the
    /// interface has a client that is able to perform undemanding operations asynchronously.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google Mobile Ads Unity plugin.
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the application volume.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets whether the application is muted.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets whether the application should pause when entering the background (iOS Only).
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
