/*
 * Screen anchor points for a banner ad: top and bottom edges, the four corners, and the centre.
 */
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum for setting banner ad position
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
