// Stand-in for the Google Mobile Ads SDK (no ad network here): an ad request, which carries
// nothing since no ad is fetched.
namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   A request for an ad, made with a Builder.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
