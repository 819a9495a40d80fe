// Stand-in for the Google Mobile Ads SDK (no ad network here): the size of a banner.
namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   The size of a banner ad, in density-independent pixels.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        private readonly int width;
        private readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// "320x50".
        /// </summary>
        public override string ToString()
        {
            return width + "x" + height;
        }
    }
}
