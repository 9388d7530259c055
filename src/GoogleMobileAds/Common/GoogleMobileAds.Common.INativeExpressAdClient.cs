/*
 * Platform native express ad contract: create a view of a given size, load it with a request,
 * show, hide or destroy it, and receive the lifecycle events.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    public interface INativeExpressAdClient
    {
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
        /// <summary>
        /// This overload places the view at x, y coordinates instead of a preset AdPosition.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);
        void DestroyNativeExpressAdView();
        void HideNativeExpressAdView();
        void LoadAd(AdRequest request);
        void ShowNativeExpressAdView();

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<EventArgs> OnAdOpening;
    }
}
