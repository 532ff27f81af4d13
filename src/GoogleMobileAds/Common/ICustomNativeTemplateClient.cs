using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for the client of the custom native template ad. It defines methods that must be
    /// implemented to create a platform specific client.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Retrieves the ID of the native ad template.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the image associated with the given key, or null if there is no such image.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns the string asset names of all available assets.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns a string asset, or null if there is no such string asset.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Called when the user clicks on an asset.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Called when an impression should be recorded for the ad.
        /// </summary>
        void RecordImpression();
    }
}
