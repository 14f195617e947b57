// Stands in for the Google Mobile Ads interstitial (GoogleMobileAds.Api.InterstitialAd). A load
// completes on the next frame and fails for an empty unit id; a shown ad prints one "[ads]" line
// and is closed at once.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string _unitId;
        private bool _isLoaded;
        private bool _isDestroyed;

        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId)
        {
            _unitId = unitId;
        }

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Engine.Later(() =>
            {
                if (_isDestroyed)
                    return;
                if (!string.IsNullOrEmpty(_unitId))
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
            if (!_isLoaded || _isDestroyed)
                return;
            _isLoaded = false;
            Console.WriteLine("[ads] AdMob interstitial shown");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _isDestroyed = true;
        }
    }
}
