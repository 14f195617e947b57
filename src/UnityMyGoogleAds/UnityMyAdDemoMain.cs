/*
 * Demo screen that requests interstitial and rewarded-video ads on start, attaches logging
 * callbacks, and gives each button a public method to show, hide or disable ads or reload the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

namespace UnityMyGoogleAds
{
    public class UnityMyAdDemoMain : MonoBehaviour
    {
        public Text _testId;

        private void Start()
        {
            // Shows a random int from a new Guid's hash, zero-padded to 13 digits: 12345 becomes
            // 0000000012345, and negative values keep a leading minus.
            _testId.text = Guid.NewGuid().GetHashCode().ToString("0000000000000");

            // Each ad type is requested and then given its callbacks, which only log to the
            // console.
            AdMobManager.RequestInterstitialAd();
            AdMobManager.SetInterstitialFailLoadCallback(() => FailLoad("Interstitial Ad"));
            AdMobManager.SetInterstitialCloseCallback(() => OnCloseAd("Interstitial Ad"));

            AdMobManager.RequestRewardedVideoAd();
            AdMobManager.SetRewardedVideoGetRewardCallback(() => Debug.Log("-> Get Video Reward !!"));
            AdMobManager.SetRewardedVideoFailLoadCallback(() => FailLoad("Rewarded Video"));
            AdMobManager.SetRewardedVideoCloseCallback(() => OnCloseAd("Rewarded Video"));
        }

        // 아래 버튼 작동 위한 테스트 변수 & 함수
        public void ReloadScene() { SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); }
        public void HideAllBanner() { AdMobManager.HideAllBanner(); }
        public void ShowInterstitialAd() { AdMobManager.ShowInterstitialAd(); }
        public void ShowRewardedVideoAd() { AdMobManager.ShowRewardedVideoAd(); }
        public void ShowTopBanner() { AdMobManager.ShowBannerView(AdMobManager.BannerType.TOP_BANNER); }
        public void ShowFooterBanner() { AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_BANNER); }
        public void ShowFooterRectangle() { AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE); }
        public void ShowPopRectangle() { AdMobManager.ShowBannerView(AdMobManager.BannerType.POP_RECTANGLE); }
        public void SetDisableAds() { AdMobManager.DisableAds(); }

        /// <summary>
        /// Both helpers only log, tagging the message with the ad type passed in.
        /// </summary>
        private void FailLoad(string type) { Debug.Log(string.Format("-> Fail Load {0} !!", type)); }
        private void OnCloseAd(string type) { Debug.Log(string.Format("-> Ad Close {0} !!", type)); }
    }
}
