using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityMyGoogleAds
{
    /// <summary>
    /// Static wrapper around AdMob banners, the interstitial and the rewarded video. Init must run
    /// first: every other static member goes through _Instance.
    /// </summary>
    public class AdMobManager : MonoBehaviour
    {
        public enum BannerType
        {
            TOP_BANNER,
            FOOTER_BANNER,
            FOOTER_RECTANGLE,
            POP_RECTANGLE
        }

        // Google's published test unit ids, used in test mode.
        private const string TestBannerId = "ca-app-pub-3940256099942544/6300978111";
        private const string TestInterstitialId = "ca-app-pub-3940256099942544/1033173712";

        public static AdMobManager _Instance = null;

        public bool isTestMode = true;
        public int _failLoadRetryMaxCount = 3;

        private Dictionary<BannerType, BannerView> _bannerViews = new Dictionary<BannerType, BannerView>();
        private InterstitialAd _interstitialAd;
        private Action _interstitialFailLoadCallback;
        private Action _interstitialCloseCallback;
        private MyCustomRewardedVideo _rewardedVideo;
        private bool _isDisabled;

        /// <summary>
        /// Creates the manager once on its own object, kept across scenes; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            if (_Instance != null)
                return;

            GameObject go = new GameObject("AdMobManager");
            DontDestroyOnLoad(go);
            _Instance = go.AddComponent<AdMobManager>();
            MobileAds.Initialize(AdMobDefinition.APP_ID);
        }

        public AdRequest GetNewAdRequest()
        {
            return new AdRequest.Builder().Build();
        }

        /// <summary>
        /// Replaces any earlier banner of this type. The new one stays hidden until ShowBannerView.
        /// </summary>
        public static void RequestBanner(BannerType type, string unitId)
        {
            if (_Instance._isDisabled)
                return;

            BannerView bannerView;
            if (_Instance._bannerViews.TryGetValue(type, out bannerView))
                bannerView.Destroy();

            switch (type)
            {
                case BannerType.TOP_BANNER:
                    bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Top);
                    break;
                case BannerType.FOOTER_BANNER:
                    bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Bottom);
                    break;
                case BannerType.FOOTER_RECTANGLE:
                    bannerView = new BannerView(unitId, AdSize.MediumRectangle, AdPosition.Bottom);
                    break;
                default:
                    bannerView = new BannerView(unitId, AdSize.MediumRectangle, AdPosition.Center);
                    break;
            }
            // A new banner appears once loaded unless hidden first.
            bannerView.Hide();
            bannerView.LoadAd(_Instance.GetNewAdRequest());
            _Instance._bannerViews[type] = bannerView;
        }

        /// <summary>
        /// A banner not requested yet is first requested with the id for its type.
        /// </summary>
        public static void ShowBannerView(BannerType type)
        {
            if (_Instance._isDisabled)
                return;

            if (!_Instance._bannerViews.ContainsKey(type))
            {
                bool isRectangle = type == BannerType.FOOTER_RECTANGLE || type == BannerType.POP_RECTANGLE;
                string unitId = isRectangle ? AdMobDefinition.RECTANGLE_BANNER_ID : AdMobDefinition.BANNER_ID;
                RequestBanner(type, _Instance.isTestMode ? TestBannerId : unitId);
            }
            _Instance._bannerViews[type].Show();
        }

        public static void HideBannerView(BannerType type)
        {
            BannerView bannerView;
            if (_Instance._bannerViews.TryGetValue(type, out bannerView))
                bannerView.Hide();
        }

        public static void HideAllBanner()
        {
            foreach (BannerView bannerView in _Instance._bannerViews.Values)
                bannerView.Hide();
        }

        /// <summary>
        /// Replaces any earlier interstitial; the callbacks set below stay in place.
        /// </summary>
        public static void RequestInterstitialAd()
        {
            if (_Instance._isDisabled)
                return;

            if (_Instance._interstitialAd != null)
                _Instance._interstitialAd.Destroy();

            _Instance._interstitialAd = new InterstitialAd(_Instance.isTestMode ? TestInterstitialId : AdMobDefinition.INTERSTITIAL_ID);
            _Instance._interstitialAd.OnAdFailedToLoad += _Instance.OnInterstitialLoadFail;
            _Instance._interstitialAd.OnAdClosed += _Instance.OnInterstitialClose;
            _Instance._interstitialAd.LoadAd(_Instance.GetNewAdRequest());
        }

        public static void SetInterstitialFailLoadCallback(Action failLoadCallback) { _Instance._interstitialFailLoadCallback = failLoadCallback; }
        public static void SetInterstitialCloseCallback(Action closeCallback) { _Instance._interstitialCloseCallback = closeCallback; }

        /// <summary>
        /// Does nothing until the interstitial has loaded.
        /// </summary>
        public static void ShowInterstitialAd()
        {
            if (!_Instance._isDisabled && _Instance._interstitialAd != null && _Instance._interstitialAd.IsLoaded())
                _Instance._interstitialAd.Show();
        }

        private void OnInterstitialLoadFail(object sender, EventArgs e)
        {
            if (!ReferenceEquals(_interstitialFailLoadCallback, null))
                _interstitialFailLoadCallback();
        }

        /// <summary>
        /// An interstitial shows once, so the next one is loaded after the close callback.
        /// </summary>
        private void OnInterstitialClose(object sender, EventArgs e)
        {
            if (!ReferenceEquals(_interstitialCloseCallback, null))
                _interstitialCloseCallback();
            RequestInterstitialAd();
        }

        /// <summary>
        /// Each call makes a new MyCustomRewardedVideo, which starts loading at once; see its
        /// summary for what a second one does to the events.
        /// </summary>
        public static void RequestRewardedVideoAd()
        {
            if (_Instance._isDisabled)
                return;

            _Instance._rewardedVideo = new MyCustomRewardedVideo(_Instance.isTestMode);
        }

        public static void SetRewardedVideoFailLoadCallback(Action failLoadCallback) { _Instance._rewardedVideo.SetOnFailLoadCallback(failLoadCallback); }
        public static void SetRewardedVideoCloseCallback(Action closeCallback) { _Instance._rewardedVideo.SetOnCloseCallback(closeCallback); }
        public static void SetRewardedVideoGetRewardCallback(Action rewardedCallback) { _Instance._rewardedVideo.SetOnGetRewardCallback(rewardedCallback); }

        /// <summary>
        /// Waits on the manager until the video is loaded, then shows it; a call while one is
        /// already waiting is ignored.
        /// </summary>
        public static void ShowRewardedVideoAd()
        {
            if (_Instance._isDisabled || _Instance._rewardedVideo.IsViewBusying)
                return;

            _Instance.StartCoroutine(_Instance._rewardedVideo.TryShowRewardedVideo());
        }

        /// <summary>
        /// Hides every banner and stops a waiting rewarded video; nothing is requested or shown
        /// after this.
        /// </summary>
        public static void DisableAds()
        {
            _Instance._isDisabled = true;
            HideAllBanner();
            if (_Instance._rewardedVideo != null)
                _Instance._rewardedVideo.IsStop = true;
        }
    }
}
