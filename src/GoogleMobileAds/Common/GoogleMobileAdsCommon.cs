#region Unity
using UnityEngine;
#endregion  // Unity

#region System
#endregion  // System

#region Google Mobile Ads
using GoogleMobileAds.Api;
#endregion  // Google Mobile Ads

#region iOS
#if UNITY_IPHONE && !UNITY_EDITOR
#endif  // UNITY_IPHONE && !UNITY_EDITOR
#endregion  // iOS

namespace GoogleMobileAds.Common
{
  #region IGoogleMobileAdsInterstitialClient interface

  // IGoogleMobileAdsInterstitialClient is an internal interface for interstitial ad clients.
  internal interface IGoogleMobileAdsInterstitialClient
  {
    // Creates an interstitial ad.
    void CreateInterstitialAd(string adUnitId);

    // Loads an ad.
    void LoadAd(AdRequest request);

    // Returns a value indicating whether an ad has been loaded.
    bool IsLoaded();

    // Shows an interstitial ad.
    void ShowInterstitial();

    // Destroys interstitial ad.
    void DestroyInterstitial();
  }

  #endregion  // IGoogleMobileAdsInterstitialClient interface

  #region IGoogleMobileAdsBannerClient interface

  // IGoogleMobileAdsBannerClient is an internal interface that interfaces with the mediation
  // plugins.
  internal interface IGoogleMobileAdsBannerClient
  {
    // Creates a banner view of the given size at the given position.
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    // Loads an ad on a banner view.
    void LoadAd(AdRequest request);

    // Shows the banner view on the screen.
    void ShowBannerView();

    // Hides the banner view.
    void HideBannerView();

    // Destroys the banner view.
    void DestroyBannerView();
  }
  #endregion  // IGoogleMobileAdsBannerClient interface

  #region IAdListener interface

  // IAdListener is an internal interface supplying all events availabe across
  // interstitial and banner ad events. This interface is intended
  // for internal use and it is not recommended to use it in your code.
  internal interface IAdListener
  {
    // Called when an ad is received successfully.
    void FireAdLoaded();

    // Called when an ad request failed.
    void FireAdFailedToLoad(string message);

    // Called when the ad is clicked and a screen is about to be presented.
    void FireAdOpened();

    // Called when the user is about to return to the application after tapping on an ad.
    void FireAdClosing();

    // Called when the screen presented after the user taps an ad closes.
    void FireAdClosed();

    // Called when the ad click caused the user to leave the application.
    void FireAdLeftApplication();
  }

  #endregion  // IAdListener interface
}  // namespace GoogleMobileAds.Common
