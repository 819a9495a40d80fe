namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   An interface that handles in-app purchases.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Return true to accept the purchase of this sku, false to reject it.
        /// </summary>
        bool IsValidPurchase(string sku);

        string AndroidPublicKey
        {
            get;
        }
    }
}
