namespace GoogleMobileAds.Api
{
    /// <summary>The API that represents the various values used to specify gender of the user.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
