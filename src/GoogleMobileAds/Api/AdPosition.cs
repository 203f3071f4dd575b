namespace GoogleMobileAds.Api
{
    /// <summary>Represents the position of a Banner..</summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }
}
