using System.Linq;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    ///   An interface that should be implemented on the Unity-side to handle in-app
    ///   purchase. It dictates methods that should be implemented on the Unity-side.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        ///   Fires when an in-app purchase has finished.
        /// </summary>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        ///   The developer should check that the purchased item is purchased from a valid
        ///   source. True if valid, false otherwise.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }
}
