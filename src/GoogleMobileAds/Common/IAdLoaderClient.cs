/*
 * Contract for a platform ad loader: LoadAd takes an AdRequest, and the outcome arrives through
 * either the failure event or the custom native template loaded event.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
#pragma warning disable 067
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore 067

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads the ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
