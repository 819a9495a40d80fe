namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   Interface that encapsulates an in-app purchase result.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Completes the purchase identified by ProductId.
        /// </summary>
        void FinishPurchase();

        string ProductId
        {
            get;
        }
    }
}
