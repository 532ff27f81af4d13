/*
 * Which ad network serves each format: banners use only Admob, while interstitials and rewarded
 * ads use Admob or Unity.
 */
namespace QAds
{
    public enum ActiveBannerServicesEnum
    {
        Admob
    }

    public enum ActiveInterstitialServicesEnum
    {
        Admob,
        Unity
    }

    public enum ActiveRewardedServicesEnum
    {
        Admob,
        Unity
    }
}
