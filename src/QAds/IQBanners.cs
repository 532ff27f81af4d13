/*
 * Banner service contract: show a banner with a bool success callback, remove it, and attach or
 * detach its callbacks.
 */
using System;

namespace QAds
{
    public interface IQBanners
    {
        void ShowBanner(Action<bool> success);
        void RemoveBanner();
        void LoadBannerCallbacks();
        void DisableBannerCallbacks();
    }
}
