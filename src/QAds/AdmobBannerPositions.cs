/*
 * Banner anchor choices, listed in the same order as AdPosition.
 */
namespace QAds
{
    public enum AdmobBannerPositions
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
