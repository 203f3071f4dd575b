namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used to access information about the in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the in app purchase product information.
        /// </summary>
        string ProductId
        {
            get;
        }

        /// <summary>
        /// Lets the Google Mobile Ads SDK know that the user has been credited
        /// for this purchase and the ad can be removed.
        /// </summary>
        void FinishPurchase();
    }
}
