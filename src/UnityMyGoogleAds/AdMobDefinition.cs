namespace UnityMyGoogleAds
{
    /// <summary>
    /// AdMob ids of the app, from the AdMob console. The top and footer banners share BANNER_ID,
    /// both rectangles share RECTANGLE_BANNER_ID.
    /// </summary>
    public static class AdMobDefinition
    {
        public static string APP_ID = "YOUR_ADMOB_APP_ID";
        public static string BANNER_ID = "YOUR_ADMOB_BANNER_ID";
        public static string RECTANGLE_BANNER_ID = "YOUR_ADMOB_RECTANGLE_BANNER_ID";
        public static string INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
        public static string REWARDED_VIDEO_ID = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    }
}
