/*
 * Rewarded ad service contract: request an ad, show it with a bool success callback, and attach or
 * detach its callbacks.
 */
using System;

namespace QAds
{
    public interface IQRewarded
    {
        void RequestRewardedAd();
        void ShowRewardedAd(Action<bool> success);
        void LoadRewardedCallbacks();
        void DisableRewardedCallbacks();
    }
}
