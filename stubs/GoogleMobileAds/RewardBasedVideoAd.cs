// Stands in for the Google Mobile Ads rewarded video (GoogleMobileAds.Api.RewardBasedVideoAd), one
// shared instance as in the SDK. A load completes on the next frame and fails for an empty unit
// id; a shown video prints one "[ads]" line, then rewards and closes at once.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd _instance = new RewardBasedVideoAd();
        private bool _isLoaded;

        public static RewardBasedVideoAd Instance { get { return _instance; } }

        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            UnityEngine.Engine.Later(() =>
            {
                if (!string.IsNullOrEmpty(adUnitId))
                    _isLoaded = true;
                else if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public void Show()
        {
            if (!_isLoaded)
                return;
            _isLoaded = false;
            Console.WriteLine("[ads] AdMob rewarded video shown");
            if (OnAdRewarded != null)
                OnAdRewarded(this, EventArgs.Empty);
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
