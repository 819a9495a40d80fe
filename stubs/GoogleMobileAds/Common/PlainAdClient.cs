// Stand-in for the Google Mobile Ads SDK (no ad network here): the one ad client, which serves no
// ad and prints each request it gets through UnityEngine.Engine.Print, as "[ad] ...".
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    ///   A plain client for a banner or an interstitial (use one instance for each). Loading
    ///   "succeeds" at once; showing prints a line. A call on an ad not created, or an interstitial
    ///   not loaded, does nothing but print that it was ignored.
    /// </summary>
    internal class PlainAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
    {
        private bool isBannerCreated;
        private bool isInterstitialCreated;
        private bool isInterstitialLoaded;

        private static void Print(string line)
        {
            Engine.Print("[ad] " + line);
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            isBannerCreated = true;
            Print("banner created (" + adUnitId + ", " + adSize + ", " + position + ")");
        }

        void IGoogleMobileAdsBannerClient.LoadAd(AdRequest request)
        {
            Print(isBannerCreated ? "banner loaded" : "no banner: load ignored");
        }

        public void ShowBannerView()
        {
            Print(isBannerCreated ? "banner shown" : "no banner: show ignored");
        }

        public void HideBannerView()
        {
            Print(isBannerCreated ? "banner hidden" : "no banner: hide ignored");
        }

        public void DestroyBannerView()
        {
            Print(isBannerCreated ? "banner destroyed" : "no banner: destroy ignored");
            isBannerCreated = false;
        }

        public void CreateInterstitialAd(string adUnitId)
        {
            isInterstitialCreated = true;
            isInterstitialLoaded = false;
            Print("interstitial created (" + adUnitId + ")");
        }

        void IGoogleMobileAdsInterstitialClient.LoadAd(AdRequest request)
        {
            isInterstitialLoaded = isInterstitialCreated;
            Print(isInterstitialCreated ? "interstitial loaded" : "no interstitial: load ignored");
        }

        public bool IsLoaded()
        {
            return isInterstitialLoaded;
        }

        /// <summary>
        /// An interstitial is shown once; it must be loaded again before the next showing.
        /// </summary>
        public void ShowInterstitial()
        {
            Print(isInterstitialLoaded ? "interstitial shown" : "interstitial not loaded: show ignored");
            isInterstitialLoaded = false;
        }

        public void DestroyInterstitial()
        {
            Print(isInterstitialCreated ? "interstitial destroyed" : "no interstitial: destroy ignored");
            isInterstitialCreated = false;
            isInterstitialLoaded = false;
        }

        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
        {
            Print("in-app purchase params set");
        }
    }
}
