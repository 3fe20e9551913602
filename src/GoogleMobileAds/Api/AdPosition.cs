namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates possible positions for an ad view on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Screen anchor for a banner ad view.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
