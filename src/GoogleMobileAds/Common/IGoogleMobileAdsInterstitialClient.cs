/*
 * Declares internal contracts for an interstitial ad client with create, load, readiness check,
 * show and destroy calls. Its purchase listener is passed in together with an Android public key.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        /// <summary>
        /// Returns whether the purchased sku counts as valid.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }

    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);
        void LoadAd(AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
        void SetInAppPurchaseParams(IInAppPurchaseListener listener,
                                    string androidPublicKey);
    }
}
