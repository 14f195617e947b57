// Stands in for the AppLovin mediation adapter of Google Mobile Ads
// (GoogleMobileAds.Api.Mediation.AppLovin).
using System;

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public class AppLovin
    {
        public static void Initialize()
        {
            Console.WriteLine("[ads] AppLovin initialized");
        }
    }
}
