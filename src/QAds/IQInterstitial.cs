/*
 * Interstitial service contract: request an ad, show it with a bool success callback, and attach
 * or detach its event callbacks.
 */
using System;

namespace QAds
{
    public interface IQInterstitial
    {
        void RequestInterstitial();
        void ShowInterstitial(Action<bool> success);
        void LoadInterstitialCallbacks();
        void DisableInterstitialCallbacks();
    }
}
