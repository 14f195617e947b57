using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityMyUnityAds
{
    /// <summary>
    /// Singleton wrapper around the Unity Ads Advertisement API. Every static member goes through
    /// _Instance, so one enabled instance must have run Awake before Init or ShowAd is called.
    /// </summary>
    public class UnityAdsManager : MonoBehaviour
    {
        public enum ZoneId
        {
            video,
            rewardedVideo,
            /// <summary>
            /// Sentinel meaning no placement. ShowAd returns on it without calling any handler.
            /// </summary>
            NULL
        }

        public static UnityAdsManager _Instance = null;

        public bool enableTestMode = true;

        private string _gameId;
        private Action _handleFinished = null;
        private Action _handleSkipped = null;
        private Action _handleFailed = null;

        /// <summary>
        /// The first instance survives scene loads. Any later copy destroys its own GameObject, so
        /// a scene can hold the component without creating duplicates.
        /// </summary>
        private void Awake()
        {
            if (_Instance == null)
            {
                _Instance = this;
                DontDestroyOnLoad(this);
            }
            else if (!_Instance.Equals(this))
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Only gameIdAndroid is stored, whatever the platform. gameIdIos is accepted but never
        /// read here.
        /// </summary>
        public static void Init(string gameIdIos, string gameIdAndroid)
        {
            /// Loaded gameID.. ### Platform다를 수 있음..
            _Instance._gameId = gameIdAndroid;

            Debug.Log("-> Running precheck for Unity Ads initialization...");

            // Unity Ads only supports iOS, Android, and tvOS platforms, so exit early if running another platform:
            if (!Advertisement.isSupported)
            {
                Debug.LogWarning("-> Unity Ads is not supported on the current runtime platform.");
                return;
            }

            // Unity Ads can only be initialized once, so exit early if already initialized:
            if (Advertisement.isInitialized)
            {
                Debug.LogWarning("-> Unity Ads is already initialized.");
                return;
            }

            // Unity Ads needs a game ID, so exit early if the game ID value is not set:
            if (string.IsNullOrEmpty(_Instance._gameId))
            {
                Debug.LogError("-> The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
                return;
            }

            Debug.Log(string.Format("-> Precheck done. Initializing Unity Ads for game ID {0} with test mode {1}...", _Instance._gameId, _Instance.enableTestMode ? "enabled" : "disabled"));

            // Call initialize with the game ID and the test mode boolean value:
            Advertisement.Initialize(_Instance._gameId, _Instance.enableTestMode);

            // Logs how long initialization took. The coroutine runs on _Instance, so it stops if
            // that object is destroyed.
            _Instance.StartCoroutine(_Instance.LogWhenUnityAdsIsInitialized());
        }


        private IEnumerator LogWhenUnityAdsIsInitialized()
        {
            float initStartTime = Time.time;

            // Polls every 0.1 s. If initialization never completes, this loop never ends.
            do
            {
                yield return new WaitForSeconds(0.1f);
            } while (!Advertisement.isInitialized);

            Debug.Log(string.Format("-> Unity Ads was initialized in {0:F1} seconds.", Time.time - initStartTime));
        }


        /// <summary>
        /// Returns true if an ad is currently displaying.
        /// </summary>
        public static bool isShowing
        {
            get { return Advertisement.isShowing; }
        }

        /// <summary>
        /// Returns true if Unity Ads is supported on the current platform.
        /// </summary>
        public static bool isSupported
        {
            get { return Advertisement.isSupported; }
        }

        /// <summary>
        /// Returns true if the Unity Ads Ad Units have been initialized.
        /// </summary>
        public static bool isInitialized
        {
            get { return Advertisement.isInitialized; }
        }

        /// <summary>
        /// Returns true if the specified rewarded video or fullscreen ad placement is ready to be shown.
        /// </summary>
        /// <param name="zoneID">
        /// Placement ID to check, or null for default placement
        /// </param>
        /// <returns>
        /// `true` if the ad unit is ready to be shown, `false` otherwise
        /// </returns>
        public static bool IsReady(string zoneID)
        {
            // An empty string becomes null so that Advertisement.IsReady checks the default
            // placement.
            if (string.IsNullOrEmpty(zoneID)) zoneID = null;
            return Advertisement.IsReady(zoneID);
        }

        /// <summary>
        /// Displays an ad using an Advertisement.Show() call with the specified ZoneId.
        /// </summary>
        /// <param name="zoneId">
        /// A ZoneId to use with Advertisement.Show().
        /// </param>
        public static void ShowAd(ZoneId zoneId, Action handleFinished = null, Action handleSkipped = null, Action handleFailed = null)
        {
            if (zoneId == ZoneId.NULL)
            {
                Debug.Log("-> Zone Id is null.");
                return;
            }
            // The handlers are stored per instance, so a second ShowAd replaces the callbacks of
            // an ad that is still showing.
            _Instance._handleFinished = handleFinished;
            _Instance._handleSkipped = handleSkipped;
            _Instance._handleFailed = handleFailed;

            // The enum member name is used as the placement ID, so enum names must match the
            // dashboard placement IDs exactly.
            if (Advertisement.IsReady(zoneId.ToString()))
            {
                // Initialize an EventHandler delegate to process Unity Ads result:
                var options = new ShowOptions { resultCallback = _Instance.HandleShowResult };

                // Assign the ad unit to a local variable and use Show() to display the ad.
                Advertisement.Show(zoneId.ToString(), options);
            }
            else
            {
                // When the placement is not ready, the fail handler runs at once instead of
                // waiting for the ad.
                if (!ReferenceEquals(_Instance._handleFailed, null))
                    _Instance._handleFailed();
            }
        }

        /// <summary>
        /// Waits with no timeout until the placement is ready, then shows it using the handlers
        /// stored by the last ShowAd.
        /// </summary>
        private IEnumerator TryShowAd(ZoneId zoneId)
        {
            Debug.Log("-> Try Show Unity Ad !");
            yield return new WaitUntil(() => Advertisement.IsReady(zoneId.ToString()));

            Debug.Log("-> Showing unity Ad now...");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(zoneId.ToString(), options);
        }

        // Implement a function for acting on ad fullscreen completion events:
        private void HandleShowResult(ShowResult result)
        {
            // Each result calls only its own stored handler, and a null handler is skipped.
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("-> The Ad was successfully shown.");
                    if (!ReferenceEquals(_handleFinished, null))
                        _handleFinished();
                    break;
                case ShowResult.Skipped:
                    Debug.LogWarning("-> The Ad was skipped before reaching the end.");
                    if (!ReferenceEquals(_handleSkipped, null))
                        _handleSkipped();
                    break;
                case ShowResult.Failed:
                    Debug.LogError("-> The Ad failed to be shown.");
                    if (!ReferenceEquals(_handleFailed, null))
                        _handleFailed();
                    break;
                default:
                    Debug.LogError("-> Error Unity Ad result.");
                    break;
            }
        }
    }
}
