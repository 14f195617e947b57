// Stands in for the Google Mobile Ads banner (GoogleMobileAds.Api.BannerView). A load completes on
// the next frame and fails for an empty unit id; as in the SDK, a banner appears once loaded unless
// hidden. Coming on or off the screen prints one "[ads]" line.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string _unitId;
        private readonly string _place;
        private bool _isLoaded;
        private bool _isVisible = true;
        private bool _isDestroyed;

        public BannerView(string unitId, AdSize adSize, AdPosition position)
        {
            _unitId = unitId;
            _place = adSize.Width + "x" + adSize.Height + " at " + position;
        }

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Engine.Later(() =>
            {
                if (_isDestroyed || string.IsNullOrEmpty(_unitId))
                    return;
                _isLoaded = true;
                if (_isVisible)
                    PrintShown();
            });
        }

        public void Show()
        {
            if (_isDestroyed || _isVisible)
                return;
            _isVisible = true;
            if (_isLoaded)
                PrintShown();
        }

        public void Hide()
        {
            if (_isVisible && _isLoaded && !_isDestroyed)
                Console.WriteLine("[ads] AdMob banner " + _place + " hidden");
            _isVisible = false;
        }

        public void Destroy()
        {
            Hide();
            _isDestroyed = true;
        }

        private void PrintShown()
        {
            Console.WriteLine("[ads] AdMob banner " + _place + " shown");
        }
    }
}
