namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   Where on the screen an ad should appear.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Member order fixes each value's integer, so new members belong at the end.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
