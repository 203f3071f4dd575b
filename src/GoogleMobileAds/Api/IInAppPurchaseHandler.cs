namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implements the callback method to be called when
    /// an in-app purchase button is clicked.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Gets the public key of the application used for verifying
        /// the signature of the in-app purchase response from the
        /// Google Play store.
        /// </summary>
        string AndroidPublicKey
        {
            get;
        }

        /// <summary>
        /// This method is called when the user clicks on an in-app purchase ad button.
        /// </summary>
        /// <param name="result">Contains information about the in-app purchase
        /// item and a method to finish that purchase once the app credits the user
        /// for the in-app purchase.</param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// This method is called to verify the purchased item.
        /// </summary>
        /// <param name="sku">Purchased material to verify.</param>
        /// <returns>True when purchase item is verified.</returns>
        bool IsValidPurchase(string sku);
    }
}
