namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   Demographic gender options.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is first and so is the default value.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
