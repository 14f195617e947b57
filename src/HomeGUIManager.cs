/*
 * Drives the home screen. Awake initializes AdMob so that Start can request banners. Start shows
 * the haptics button only where supported and, when SaveManager allows ads, requests and arranges
 * banners. It then initializes Unity Ads, playing one video if the game screen asked for it on
 * leaving, and analytics. The public handlers are wired to home-screen buttons and write
 * SaveManager flags that the stage menu and game screens read.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityMyGoogleAds;
using UnityMyMultiLanguage;
using UnityMyUnityAds;
using Firebase;

public class HomeGUIManager : MonoBehaviour {
    public Image tapticButton;
    public Sprite tapticEnabledImage;
    public Sprite tapticDisabledImage;

    public GameObject LanguageDebugPanel;

    public GameObject AdPanel;

    /// <summary>
    /// Runs before Start, so AdMob is ready by the time AdMobInit requests banners.
    /// </summary>
    void Awake() {
        AdMobManager.Init();
    }

    void Start() {
        // Hidden on devices without haptic support; the sprite is set either way.
        tapticButton.gameObject.SetActive(TapticPlugin.TapticTrigger.IsSupport());
        SetTapticImage();

        if(SaveManager.Instance.canShowAd) {
            AdMobInit();
        }
        UnityAdsInit();
        UnityFireBaseInit();
    }

    private void AdMobInit() {
        string bannerUnit = string.Empty;
        string rectangleBannerUnit = string.Empty;
    
        // Android
        bannerUnit = MLManager._Instance.Texts.AD_ANDROID_FOOT_BANNER;
        rectangleBannerUnit = MLManager._Instance.Texts.AD_ANDROID_RETANGLE_BANNER;

        // All three banner slots are loaded once here and afterwards only shown or hidden by type,
        // here and in the other screens; the top banner is requested with the same unit id as the
        // footer.
        AdMobManager.RequestBanner(AdMobManager.BannerType.FOOTER_BANNER, bannerUnit);
        AdMobManager.RequestBanner(AdMobManager.BannerType.TOP_BANNER, bannerUnit);
        AdMobManager.RequestBanner(AdMobManager.BannerType.FOOTER_RECTANGLE, rectangleBannerUnit);

        AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
        AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_BANNER);
    }

    

    private void UnityAdsInit() {
        string androidGameId = MLManager._Instance.Texts.AD_ANDROID_UNITY_GAME_ID;
        string iosGameId     = MLManager._Instance.Texts.AD_IOS_UNITY_GAME_ID;
        UnityAdsManager.Init(iosGameId, androidGameId);
        // showTopInterstitialAd is set by UIManager.Home when leaving a game, so the video plays
        // once on arrival; the flag is cleared right after ShowAd is called, not when the video
        // ends.
        if(SaveManager.Instance.showTopInterstitialAd && SaveManager.Instance.canShowAd) {
            EnableAdPanel(true);
            // AdPanel stays up until any of the three callbacks fires, and each one hides it.
            UnityAdsManager.ShowAd(
                    UnityAdsManager.ZoneId.video,
                    () => {
                        EnableAdPanel(false);
                    },
                    () => {
                        EnableAdPanel(false);
                    },
                    () => {
                        EnableAdPanel(false);
                    }
            );
            SaveManager.Instance.showTopInterstitialAd = false;
        }
    }

    private void UnityFireBaseInit() {
        GoogleAnalyticsManager.Init();
    }
    

    // Update is called once per frame
    void Update() {

    }

    private void SetTapticImage() {
        tapticButton.sprite = TapticManager.instance.isTapticOn ? tapticEnabledImage : tapticDisabledImage;
    }

    private void EnableAdPanel(bool enable) {
        AdPanel.SetActive(enable);
    }

    public void OnTapticEngineButtonClick() {
        TapticManager.instance.ToggleTsptic();
        SetTapticImage();
    }

    public void EnterStageMenu() {
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.StageMenu);
    }

    /// <summary>
    /// Read by StageMenuGUIManager.Start, where true opens every stage in the menu.
    /// </summary>
    public void SetStageDebugMode(bool isDebug) {
        SaveManager.Instance.m_DebugMod = isDebug;
    }

    public void EnableLanguagePanel() {
        LanguageDebugPanel.SetActive(!LanguageDebugPanel.activeSelf);
    }

    public void ClearStageData() {
        SaveManager.Instance.Game.JsonStageData = string.Empty;
    }

    public void CloseAllAd() {
        // Toggles rather than clears, so a second press allows ads again; reloading Home reruns
        // Start, which requests banners only if ads are allowed.
        SaveManager.Instance.canShowAd = !SaveManager.Instance.canShowAd;
        SaveManager.Instance.showTopInterstitialAd = false;
        AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
        AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_BANNER);
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Home);
    }
}
