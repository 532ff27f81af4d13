/*
 * Banner size choices, from smart and standard banners to tablet and rectangle formats.
 */
namespace QAds
{
    public enum AdmobBannerSize
    {
        Smart_Banner,
        Standart_Banner,
        Tablet_FullSize,
        Tablet_Leader_Board,
        Rectangle
    }
}
