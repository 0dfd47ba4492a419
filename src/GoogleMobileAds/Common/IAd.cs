using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Loader for custom native template ads. LoadAd returns nothing, so results arrive only
    /// through these events.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Raised for each loaded custom template ad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Failure details come in the event args.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads the ad using the request.
        /// </summary>
        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Banner client. The two CreateBannerView overloads place the view either by a preset
    /// AdPosition or by explicit x and y coordinates.
    /// </summary>
    public interface IBannerClient
    {
        /// <summary>
        /// A load ends in either OnAdLoaded or OnAdFailedToLoad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Opening, closing and leaving-application events follow user interaction with a shown ad.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates a BannerView using the specified parameters.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize,
                AdPosition position);

        /// <summary>
        /// Creates a BannerView using the specified parameters.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize,
                int x, int y);

        /// <summary>
        /// Loads the ad using the request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the BannerView on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the BannerView from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the BannerView.
        /// </summary>
        void DestroyBannerView();
    }

    /// <summary>
    /// An interface for adding native template asset types.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
	    /// <summary>
	    /// Returns the image asset for the given key as a byte array. You must call PerformClick()
	    /// with the same key to handle user click action.
	    /// </summary>
	    byte[] GetImageByteArray(string key);

	    /// <summary>
	    /// Returns all available asset names as a list. The keys can be passed to GetImage(),
	    /// GetText(), and PerformClick().
	    /// </summary>
	    List<string> GetAvailableAssetNames();

	    /// <summary>
	    /// Returns a string value that represents the text for the given key.
	    /// </summary>
	    string GetText(string key);

	    /// <summary>
	    /// Performs default click action, which is opening the destination url in most cases.
	    /// </summary>
	    void PerformClick(string assetName);

        /// <summary>
        /// Records impression for this native custom template ad.
        /// </summary>
        void RecordImpression();

        /// <summary>
        /// Returns the string TemplateId used for tracking.
        /// </summary>
        string GetTemplateId();
    }

    /// <summary>
    /// Interstitial client. LoadAd is void, so callers check IsLoaded or wait for OnAdLoaded before
    /// ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        /// <summary>
        /// Raised when LoadAd succeeds; after that IsLoaded can report true.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates an InterstitialAd using the given Ad Unit.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads the ad using the request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Indicates if the Interstitial is loaded.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the InterstitialAd on the screen.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the InterstitialAd.
        /// </summary>
        void DestroyInterstitial();
    }

    /// <summary>
    /// Single SDK initialization entry point, taking the app identifier.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Performs the initialization of the mobile ads SDK.
        /// </summary>
        void Initialize(string appId);
    }

    /// <summary>
    /// Same shape as IBannerClient, but for native express views, with the same five events and two
    /// placement overloads.
    /// </summary>
    public interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates a NativeExpressAdView using the specified parameters.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                AdPosition position);

        /// <summary>
        /// Creates a NativeExpressAdView using the specified parameters.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                int x, int y);

        /// <summary>
        /// Loads the ad using the request.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the NativeExpressAdView on the screen.
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>
        /// Hides the NativeExpressAdView from the screen.
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>
        /// Destroys the NativeExpressAdView.
        /// </summary>
        void DestroyNativeExpressAdView();
    }
}
