namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used to specify a user's gender when making an ad request.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender value that can be set on an ad request.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
