/*
 * Declares internal contracts for a banner ad client: IAdListener lists the lifecycle events a
 * client raises, and IGoogleMobileAdsBannerClient lists the create, load, show, hide and destroy
 * operations on one banner view.
 */
namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }

    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, Api.AdSize adSize, 
                              Api.AdPosition position);
        void LoadAd(Api.AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }
}
