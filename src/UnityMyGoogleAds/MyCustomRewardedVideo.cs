/*
 * Wraps the shared rewarded-video ad object. It starts loading at construction, retries failed
 * loads up to a limit set on the manager, reloads after each close, and forwards reward, close and
 * final-failure events to optional callbacks. A caller runs TryShowRewardedVideo as a coroutine,
 * which waits for a loaded ad and shows it unless IsStop is set during the wait.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

namespace UnityMyGoogleAds
{
    public class MyCustomRewardedVideo
    {
        private RewardBasedVideoAd _rewardedVideo;
        /* ## 현재 잠시 Load할 수 없는 상태인지 체크.*/
        private bool _isViewBusying;

        /// <summary>
        /// Only ever increases, so the retry limit applies across this object's whole lifetime.
        /// </summary>
        private int _failCounter;

        private string _id;

        private Action _failLoadCallback;
        private Action _closeCallback;
        private Action _rewardedCallback;

        public MyCustomRewardedVideo(bool isTestMode)
        {
            IsStop = false;
            // Handlers are attached to the shared instance, so every object created this way
            // receives the same events.
            _rewardedVideo = RewardBasedVideoAd.Instance;
            _rewardedVideo.OnAdFailedToLoad += OnRewardedVideoLoadFail;
            _rewardedVideo.OnAdRewarded += OnGetRewarded;
            _rewardedVideo.OnAdClosed += OnRewardedVideoClose;

            _id = (isTestMode) ? "ca-app-pub-3940256099942544/5224354917" : AdMobDefinition.REWARDED_VIDEO_ID;
            _rewardedVideo.LoadAd(AdMobManager._Instance.GetNewAdRequest(), _id);
        }

        public bool IsViewBusying { get { return _isViewBusying; } }
        public bool IsLoaded { get { return _rewardedVideo.IsLoaded(); } }
        public bool IsStop { get; set; }
        public void SetOnFailLoadCallback(Action failLoadCallback) { _failLoadCallback = failLoadCallback; }
        public void SetOnCloseCallback(Action closeCallback) { _closeCallback = closeCallback; }
        public void SetOnGetRewardCallback(Action rewardedCallback) { _rewardedCallback = rewardedCallback; }

        private void OnRewardedVideoLoadFail(object sender, EventArgs e)
        {
            // With a limit of 3, failures one to three each retry and raise the counter to 3; the
            // fourth failure calls the fail callback instead.
            if (_failCounter < AdMobManager._Instance._failLoadRetryMaxCount)
            {
                _rewardedVideo.LoadAd(AdMobManager._Instance.GetNewAdRequest(), _id);
                ++_failCounter;
            }
            else
            {
                if (!ReferenceEquals(_failLoadCallback, null))
                    _failLoadCallback();
            }
        }

        private void OnGetRewarded(object sender, EventArgs e)
        {
            if (!ReferenceEquals(_rewardedCallback, null))
                _rewardedCallback();
        }

        /// <summary>
        /// A video shows once, so the next one is loaded after the close callback.
        /// </summary>
        private void OnRewardedVideoClose(object sender, EventArgs e)
        {
            if (!ReferenceEquals(_closeCallback, null))
                _closeCallback();
            _rewardedVideo.LoadAd(AdMobManager._Instance.GetNewAdRequest(), _id);
        }

        public IEnumerator TryShowRewardedVideo()
        {
            _isViewBusying = true;
            // Cleared here, so setting IsStop before the coroutine starts has no effect; it must
            // be set while waiting.
            IsStop = false;
            yield return new WaitUntil(() => IsLoaded || IsStop);

            if (!IsStop)
            {
                _rewardedVideo.Show();
            }
            _isViewBusying = false;
        }
    }
}
