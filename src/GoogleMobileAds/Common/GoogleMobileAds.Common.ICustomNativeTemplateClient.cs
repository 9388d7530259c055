/*
 * Access to one loaded custom template ad: template id, asset names, text and image bytes by key,
 * and click and impression reporting.
 */
namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    public interface ICustomNativeTemplateClient
    {
        byte[] GetImageByteArray(string key);

        string GetTemplateId();

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
