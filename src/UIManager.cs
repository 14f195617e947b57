/*
 * Runs the in-game interface. Init reads the saved video counter, wires every button listener and
 * lays out the button groups and foreground, so buttons respond only after it has run.
 * ControlPanel turns each GameManager state into panel visibility, banner changes and Unity Ads
 * videos; it is public and is also called from the pause and game-over tap listeners. State is
 * shared through SaveManager flags (canShowAd, isShowReview, showTopInterstitialAd),
 * GameManager.isSkipIntersitialAd and the PlayerPrefs keys ShowInterstitialCount and StageIndex.
 * The review panels lead from a first rating panel to either a store-review panel or a
 * feedback-form panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityMyGoogleAds;
using UnityMyMultiLanguage;
using UnityMyUnityAds;

public class UIManager : MonoBehaviour {
    [Header("Game UI")]
    public Button _pauseButton;
    public Text _playTime;
    public Text _stageTitle;
    public Image _backGround;
    public Image _backGroundMask;
    public Image _backGroundFront;
    public Sprite[] _backGrounds;

    [Header("Pause UI")]
    public GameObject _pausePanel;
    public GameObject _gamePauseButtomGroup;
    public Button _pauseHomeButton;
    public Button _pauseResumeButton;
    public Button _pauseRetryButton;
    public Button _tapticButton;
    public Sprite _tapticEnabledImage;
    public Sprite _tapticDisabledImage;

    [Header("Game clear UI")]
    public GameObject _gameClearPanel;
    public Text _gameClearText;
    public GameObject _gameClearButtomGroup;
    public Button _gameClearHomeButton;
    public Button _gameClearNextButton;
    public Button _gameClearTwitterButton;

    [Header("Game over UI")]
    public GameObject _gameOverPanel;
    public GameObject _gameOverButtomGroup;
    public Button _gameoverHomeButton;
    public Button _gameoverRetryButton;
    public Button _gameoverTwitterButton;

    [Header("Game over tap UI")]
    public GameObject _gameOverTapPanel;
    public Button _gameOverTapButton;

    [Header("Reward1 UI")]
    public GameObject _reward1Panel;
    public Button _reward1OKButton;
    public Button _reward1MediocreButton;
    public Button _reward1NoButton;

    [Header("Reward2 UI")]
    public GameObject _reward2Panel;
    public Button _reward2OKButton;
    public Button _reward2NoButton;

    [Header("Reward3 UI")]
    public GameObject _reward3Panel;
    public Button _reward3OKButton;
    public Button _reward3NoButton;

    [Header("Animator Rule")]
    public Button _closeRuleButton;
    public Animator _ruleAnimator;

    [Header("Warning UI")]
    public GameObject _warningUI;

    [Header("Debug UI")]
    public Button _debugButton;
    public GameObject _debugUI;
    private bool _isDebugShow;

    [Header("Interstitial Ad")]
    public GameObject _interstitialPanel;

    /// <summary>
    /// Result screens counted since the last result video; kept in PlayerPrefs so it carries across
    /// sessions, and read as 0 when the key is absent.
    /// </summary>
    private int _showInterstitialAdCount;

    public void Init() {
        _showInterstitialAdCount = PlayerPrefs.GetInt("ShowInterstitialCount");
        Debug.Log(_showInterstitialAdCount);
        _tapticButton.gameObject.SetActive(TapticPlugin.TapticTrigger.IsSupport());
        ButtonsSetting();

        // Lifts the result and pause button groups above the medium-rectangle banner by its height
        // times the scale from Utility plus a 135 margin, e.g. 250 × 2 + 135 = 635 for a scale of
        // 2.
        Vector3 topPos = new Vector3(0.0f, AdSize.MediumRectangle.Height * Utility.GetAdsScale() + 135f, 0.0f);
        _gameOverButtomGroup.GetComponent<RectTransform>().anchoredPosition = topPos;
        _gameClearButtomGroup.GetComponent<RectTransform>().anchoredPosition = topPos;

        _gamePauseButtomGroup.GetComponent<RectTransform>().anchoredPosition = topPos;

        Rect r = _backGroundFront.rectTransform.rect;
        // Width is kept and only the height changes: 1835 when Utility.IsIPhoneX returns true,
        // 1621.5 otherwise.
        r.height = Utility.IsIPhoneX() == true ? 1835.0f : 1621.5f;
        _backGroundFront.rectTransform.sizeDelta = new Vector2(r.width, r.height);
    }

    public void SetStafeTitle(string text) {
        _stageTitle.text = text;
        _gameClearText.text = text;
    }

    public void SetPlayTime(float time) {
        // Example: 125.678 seconds gives minute 2 and remainder 5.678, shown as "02:05.68".
        int minute = (int)(time / 60.0f);
        _playTime.text = string.Format("{0}:{1}",
            minute.ToString("D2"),
            (time - minute * 60).ToString("00.00")
        );
    }

    public void ControlPanel(GameManager.GameState gameState) {
        switch(gameState) {
            case GameManager.GameState.Game:
                // Resuming swaps the rectangle banner back to the top banner.
                ShowHidePanel(false, _pausePanel);
                if(SaveManager.Instance.canShowAd) {
                    AdMobManager.ShowBannerView(AdMobManager.BannerType.TOP_BANNER);
                    AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
                }
                break;
            case GameManager.GameState.Pause:
                ShowHidePanel(true, _pausePanel);
                if(SaveManager.Instance.canShowAd) {
                     // Lets GameManager suppress the pause video; the flag is reset after every
                     // pause while ads are allowed, so it covers only one pause.
                     if(!GameManager.instance.isSkipIntersitialAd) {
                        SetInterstitialAd(true);
                        UnityAdsManager.ShowAd(
                                UnityAdsManager.ZoneId.video,
                                () => {
                                    SetInterstitialAd(false);
                                },
                                () => {
                                    SetInterstitialAd(false);
                                },
                                () => {
                                    SetInterstitialAd(false);
                                }
                        );
                     }
                     GameManager.instance.isSkipIntersitialAd = false;
                     AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
                     AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
                }
                break;
            case GameManager.GameState.TapClear:
                // No UI change for this state.
                break;
            case GameManager.GameState.TapOver:
                ShowHidePanel(true, _gameOverTapPanel);
                break;
            case GameManager.GameState.EndClear:
                ShowHidePanel(true, _gameClearPanel);
                if(SaveManager.Instance.canShowAd) {
                    AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
                    // The flag is cleared here, so the review panel replaces the counted video and
                    // the rectangle banner for this one result screen.
                    if(SaveManager.Instance.isShowReview) {
                        ShowReview();
                        SaveManager.Instance.isShowReview = false;
                    } else {
                        EnableResultUnityAdsBehaviour();
                        AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
                    }
                 }
                break;
            case GameManager.GameState.EndOver:
                 Debug.Log("Over");
                ShowHidePanel(false, _gameOverTapPanel);
                ShowHidePanel(true, _gameOverPanel);
                if(SaveManager.Instance.canShowAd) {
                    AdMobManager.HideBannerView(AdMobManager.BannerType.TOP_BANNER);
                    if(SaveManager.Instance.isShowReview) {
                        ShowReview();
                        SaveManager.Instance.isShowReview = false;
                    } else {
                        EnableResultUnityAdsBehaviour();
                        AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
                    }
                 }
                break;
        }
    }

    private void EnableResultUnityAdsBehaviour() {
        // Example: a saved count of 2 becomes 3, the video plays and 0 is saved, so a video plays
        // on every third result screen that is not a review screen.
        _showInterstitialAdCount++;
        if( _showInterstitialAdCount >= 3) {
            _showInterstitialAdCount = 0;
            SetInterstitialAd(true);
            UnityAdsManager.ShowAd(
                    UnityAdsManager.ZoneId.video,
                    ()=>{
                        SetInterstitialAd(false);
                    },
                    ()=>{
                        SetInterstitialAd(false);
                    },
                    ()=>{
                        SetInterstitialAd(false);
                    }
            );
        }
        PlayerPrefs.SetInt("ShowInterstitialCount", _showInterstitialAdCount);
    }

    public void WarningToggle(bool isShow) {
        ShowHidePanel(isShow, _warningUI);
    }

    public void SetBackground(int currentStageIndex) {
        // Wraps around the sprite list: with 4 sprites, stage index 6 uses sprite 2. A negative
        // index gives a negative remainder, since C# % keeps the left operand's sign, and the
        // array access then fails.
        Sprite tartgetSprite = _backGrounds[currentStageIndex % _backGrounds.Length];
        _backGroundMask.sprite = tartgetSprite;
        _backGround.sprite = tartgetSprite;
    }

    public void ShowPause() {
        ShowHidePanel(true, _pausePanel);
    }
    
    private void ShowHidePanel(bool isShow, GameObject panel) {
        panel.SetActive(isShow);
    }

    private void ButtonsSetting() {
        // Pause button
		var eventTrigger = _pauseButton.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        var entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        entry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown;
        entry.callback.AddListener((e) => { 
            GameManager.instance.GamePause();
            ControlPanel(GameManager.GameState.Pause);
        });
        eventTrigger.triggers.Add(entry);

        _pauseResumeButton.onClick.AddListener(() => {
            // The resume is delayed by 0.2 s through Invoke, which finds GameResume by name, while
            // the panel and banners change at once.
            Invoke("GameResume", 0.2f);
            ControlPanel(GameManager.GameState.Game);
        });

        _pauseHomeButton.onClick.AddListener(() => { Home(); });
        _gameoverHomeButton.onClick.AddListener(() => { Home(); });
        _gameClearHomeButton.onClick.AddListener(() => { Home(); });
        
        _pauseRetryButton.onClick.AddListener(() => { Retry(); });
        _gameoverRetryButton.onClick.AddListener(() => { Retry(); });
        _gameClearNextButton.onClick.AddListener(() => { NextStage(); });

        // The tap panel leads into the game-over panel and, through ControlPanel, its banner and
        // video handling.
        _gameOverTapButton.onClick.AddListener(() => { 
            GameManager.instance.GameOverTap();
            ControlPanel(GameManager.GameState.EndOver);
            ShowHidePanel(false, _gameOverTapPanel);
            ShowHidePanel(true, _gameOverPanel);
        });

        _closeRuleButton.onClick.AddListener(() => { CloseRulePanel(); });
        _tapticButton.onClick.AddListener(() => { OnTapticEngineButtonClick(); });
        _gameClearTwitterButton.onClick.AddListener(() => { Twitter(true); });
        _gameoverTwitterButton.onClick.AddListener(() => { Twitter(false); });

        // A positive answer leads to the store-review panel; the mediocre and negative answers
        // both lead to the feedback panel.
        _reward1OKButton.onClick.AddListener(() => {
             ShowHidePanel(false, _reward1Panel);
             ShowHidePanel(true, _reward2Panel);
        });

        _reward1MediocreButton.onClick.AddListener(() => {
             ShowHidePanel(false, _reward1Panel);
             ShowHidePanel(true, _reward3Panel);
        });

        _reward1NoButton.onClick.AddListener(() => {
            ShowHidePanel(false, _reward1Panel);
            ShowHidePanel(true, _reward3Panel);
        });

        // Every closing choice on the second-step panels shows the rectangle banner that
        // ShowReview hid.
        _reward2OKButton.onClick.AddListener(() => {
            ShowHidePanel(false, _reward2Panel);
            Plugins.ShowReviewPage("YOUR_APP_STORE_ID");
            AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        });

        _reward2NoButton.onClick.AddListener(() => {
            ShowHidePanel(false, _reward2Panel);
            AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        });

        _reward3OKButton.onClick.AddListener(() => {
            ShowHidePanel(false, _reward3Panel);
            // Appends the localized form id from MLManager to a fixed prefix and opens the result
            // with Application.OpenURL.
            string url = "https://goo.gl/forms/" + MLManager._Instance.Texts.GOOGLE_FORM;
            Application.OpenURL(url);
            AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        });

        _reward3NoButton.onClick.AddListener(() => {
            ShowHidePanel(false, _reward3Panel);
            AdMobManager.ShowBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
        });

        _debugButton.onClick.AddListener(() => {
            // The debug panel pauses the game while shown and resumes after the same 0.2 s delay
            // when hidden.
            _isDebugShow = !_isDebugShow;
            if(_isDebugShow) {
                GameManager.instance.GamePause();
            } else {
                Invoke("GameResume", 0.2f);
            }
            ShowHidePanel(_isDebugShow, _debugUI);
        });
    }

    /// <summary>
    /// Target of the Invoke calls, which look it up by this exact name, so renaming it stops every
    /// delayed resume without a compile error.
    /// </summary>
    private void GameResume() {
        GameManager.instance.GameResume();
    }

    private void Retry() {
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Game);
    }

    private void Home() {
        // Makes HomeGUIManager play a video on arrival when ads are allowed; Retry and NextStage
        // do not set it.
        SaveManager.Instance.showTopInterstitialAd = true;
        SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Home);
    }

    private void NextStage() {
        int index = PlayerPrefs.GetInt("StageIndex");
        index ++;
        // StageIndex runs up to the number of stage files: with 10 files, 9 becomes 10 and loads
        // the game, while 10 becomes 11 and returns to the stage menu without saving.
        if(index > SaveManager.Instance.stageFileNames.Count) {
            SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.StageMenu);
        } else {
            PlayerPrefs.SetInt("StageIndex", index);
            SceneManagerSE.instance.LoadScene(SceneManagerSE.Scene.Game);
        }
    }

    public void OpenRulePanel() {
        // Opening does not pause, but closing always schedules a resume.
        _ruleAnimator.SetBool("Open", true);
    }

    private void CloseRulePanel() {
        _ruleAnimator.SetBool("Open", false);
        Invoke("GameResume", 0.2f);
    }

    private void SetInterstitialAd(bool active) {
        _interstitialPanel.SetActive(active);
    }

    private void SetTapticImage() {
        _tapticButton.image.sprite = TapticManager.instance.isTapticOn ? _tapticEnabledImage : _tapticDisabledImage;
    }

    private void OnTapticEngineButtonClick() {
        TapticManager.instance.ToggleTsptic();
        SetTapticImage();
    }

    private void Twitter(bool isClear) {
        GameManager.instance._shareMessage.ShareToTwitter(isClear);
    }

    public void ShowReview() {
        ShowHidePanel(true, _reward1Panel);
        // The rectangle banner stays hidden until one of the second-step reward buttons shows it
        // again.
        AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
    }
}
