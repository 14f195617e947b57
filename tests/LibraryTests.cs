/*
 * Drives the demo builds of the ads and language libraries through host commands. Each test checks
 * two things: library state read directly from objects such as MLManager and AdMobManager, and the
 * lines the libraries print, which World captures in Output. Every test starts from the fresh
 * world that World's constructor builds, so output line counts begin at zero within each test.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityMyGoogleAds;
using UnityMyMultiLanguage;
using Xunit;

/// <summary>
/// The libraries' demo builds and calls.
/// </summary>
public class LibraryTests : World
{
    /// <summary>
    /// Counts captured lines that contain the text anywhere, so a short text also matches longer
    /// lines: Lines("[ads]") counts every ads line of any kind.
    /// </summary>
    private int Lines(string text)
    {
        return Output.ToString().Split('\n').Count(line => line.Contains(text));
    }

    [Fact]
    public void LanguageDemoLoadsTheConfiguredLanguageThenTheChosenOne()
    {
        // The UI culture is set to Traditional Chinese before boot, yet English is expected. The
        // demo therefore loads its configured language rather than the system one, with toggle 1
        // on.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
        Start("language-demo");
        Assert.Equal("English", MLManager._Instance.Language);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Program.Find("LanguageToggle#1").GetComponent<CustomToggle>().isOn);

        // Turning toggle 2 on does not change the language by itself; the set button applies the
        // choice.
        Run("click LanguageToggle#2", "click OnSetLanguageButtonClick");
        Assert.Equal("ChineseTraditional", MLManager._Instance.Language);
        Assert.Equal("瞄準與發射", MLManager._Instance.Texts.RULE_TITLE_1);
        Run("click ShowHideScrollView");
        Assert.False(Active("ScrollView"));
    }

    [Fact]
    public void AdMobDemoButtonsShowHideAndReportAds()
    {
        Start("admob-demo");
        // Four placements are shown and HideAllBanner then hides them all, so each placement has
        // exactly one shown line and one hidden line.
        Run("click ShowTopBanner", "click ShowFooterBanner", "click ShowFooterRectangle", "click ShowPopRectangle", "click HideAllBanner");
        foreach (string place in new[] { "320x50 at Top", "320x50 at Bottom", "300x250 at Bottom", "300x250 at Center" })
        {
            Assert.Equal(1, Lines("[ads] AdMob banner " + place + " shown"));
            Assert.Equal(1, Lines("[ads] AdMob banner " + place + " hidden"));
        }
        // The 0.1 s wait lets the callbacks fire. The interstitial gives only a close line, while
        // the rewarded video gives a reward line and a close line.
        Run("click ShowInterstitialAd", "click ShowRewardedVideoAd", "wait 0.1");
        Assert.Equal(1, Lines("[ads] AdMob interstitial shown"));
        Assert.Equal(1, Lines("-> Ad Close Interstitial Ad !!"));
        Assert.Equal(1, Lines("[ads] AdMob rewarded video shown"));
        Assert.Equal(1, Lines("-> Get Video Reward !!"));
        Assert.Equal(1, Lines("-> Ad Close Rewarded Video !!"));
        // A second rewarded video brings the shown count to 2, so the video can be shown again
        // after it closes.
        Run("click ShowRewardedVideoAd", "wait 0.1");
        Assert.Equal(2, Lines("[ads] AdMob rewarded video shown"));

        // The test id is read before the reload so that the last assert can check that the
        // reloaded scene shows a different one.
        string testId = Program.Find("_testId").GetComponent<Text>().text;
        // SetDisableAds hides the top banner shown just before it, which gives that placement its
        // second hidden line.
        Run("click ShowTopBanner", "click SetDisableAds");
        Assert.Equal(2, Lines("[ads] AdMob banner 320x50 at Top hidden"));
        // Takes a snapshot of every ads line. After ads are disabled, neither the show buttons nor
        // the reload may add any.
        int ads = Lines("[ads]");
        Run("click ShowTopBanner", "click ShowInterstitialAd", "click ShowRewardedVideoAd", "click ReloadScene", "wait 0.5");
        Assert.Equal(ads, Lines("[ads]"));
        Assert.NotEqual(testId, Program.Find("_testId").GetComponent<Text>().text);
    }

    [Fact]
    public void AdMobDemoRetriesAFailingRewardedVideoThenReportsOnce()
    {
        // REWARDED_VIDEO_ID is static and shared by every test, so it is restored in finally even
        // when an assert fails.
        string id = AdMobDefinition.REWARDED_VIDEO_ID;
        try
        {
            // Boots by hand instead of calling Start, so that test mode and the id can be changed
            // after scene 0 loads but before its first frame.
            Scenes.Register("admob-demo");
            Engine.Boot(0);
            AdMobManager._Instance.isTestMode = false;
            AdMobDefinition.REWARDED_VIDEO_ID = "";
            Engine.Frame();
            // Runs one frame per allowed retry. The failure is not reported yet; after the 0.5 s
            // wait it is reported exactly once.
            for (int i = 0; i < AdMobManager._Instance._failLoadRetryMaxCount; i++)
            {
                Engine.Frame();
            }
            Assert.Equal(0, Lines("-> Fail Load Rewarded Video !!"));
            Run("wait 0.5");
            Assert.Equal(1, Lines("-> Fail Load Rewarded Video !!"));
        }
        finally
        {
            AdMobDefinition.REWARDED_VIDEO_ID = id;
        }
    }

    [Fact]
    public void UnityAdsDemoShowsVideosAndTheirResult()
    {
        // Start alone runs the precheck and a video whose result marks Finish active. Reset clears
        // Finish, and the no-skip button shows a rewardedVideo that finishes again.
        Start("unityads-demo");
        Assert.Contains("-> Running precheck for Unity Ads initialization...", Output.ToString());
        Assert.Contains("[ads] Unity Ads video shown", Output.ToString());
        Assert.True(Active("Finish"));
        Assert.False(Active("Skip") || Active("Fail"));
        Run("click Reset");
        Assert.False(Active("Finish"));
        Run("click OnNoSkipAdClick");
        Assert.Contains("[ads] Unity Ads rewardedVideo shown", Output.ToString());
        Assert.True(Active("Finish"));
    }

    [Fact]
    public void LocalizedTextsImagesAndFontsOfTheCurrentLanguage()
    {
        Start("language-demo");
        MLManager manager = MLManager._Instance;
        // No language was chosen and the culture is en-US, so English texts are expected. The
        // RULE_TITLE group collects seven entries.
        Assert.Equal("Aim and launch", manager.Texts.RULE_TITLE_1);
        Assert.Equal("I cleared stage {0}!", manager.Texts.SHARETEXT_TWITTER_STAGE_CLEAR);
        Assert.Equal(7, manager.Texts.GetTextsGroup("RULE_TITLE").Count);
        Assert.Contains("Falling blocks", manager.Texts.GetTextsGroup("RULE_TITLE"));
        // Test1 holds the image name, which serves as the key for both GetSprite and GetTexture2d.
        // The English set loads normal and bold fonts but no italic one.
        Assert.Equal("Test1", manager.Images.Test1);
        Assert.NotNull(manager.Images.GetSprite(manager.Images.Test1));
        Assert.NotNull(manager.Images.GetTexture2d(manager.Images.Test1));
        Assert.NotNull(manager.Fonts.FontNormal);
        Assert.NotNull(manager.Fonts.FontBold);
        Assert.Null(manager.Fonts.FontItalic);
    }

    [Fact]
    public void PluginReportsTheScreenAndOpensTheReviewPage()
    {
        // Runs without Start, so it relies only on the world built by the constructor.
        Assert.Equal(Screen.width, Plugins.GetDeviceScreenWidth());
        Assert.Equal(Screen.height, Plugins.GetDeviceScreenHeight());
        Assert.Equal(Screen.dpi, Plugins.GetPluginDensity());
        Plugins.ShowReviewPage("YOUR_APP_STORE_ID");
        Assert.Contains("[review] store review page opened", Output.ToString());
    }
}
