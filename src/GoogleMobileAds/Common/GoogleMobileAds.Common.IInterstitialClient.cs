/*
 * Platform interstitial contract: create an ad for an ad unit id, load it with a request, check
 * IsLoaded, show it, then destroy it; events report loading, failure, opening, closing and leaving
 * the app.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    public interface IInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);
        void DestroyInterstitial();
        bool IsLoaded();
        void LoadAd(AdRequest request);
        void ShowInterstitial();

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<EventArgs> OnAdOpening;
    }
}
