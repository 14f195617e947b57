/*
 * Plays the game end to end. Tests start it with Start, feed command strings such as click, touch,
 * release, contact, part, wait, background and foreground to Run, then check scene objects found
 * by name, component state, save files and the lines logged to Output. Play is the shared path
 * into a stage, and the small helpers read a label, a sprite name, a rigidbody or a count of
 * active objects by name. Output keeps growing during a test, so checks on a later step take a
 * mark of its length and read only what came after. A restart is Engine.Reset followed by Start,
 * which brings the game back up from the files saved before.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityMyMultiLanguage;
using Xunit;

/// <summary>
/// The game build driven through the host's commands.
/// </summary>
public class GameTests : World
{
    /// <summary>
    /// Starts the game and plays the stage from the stage menu up to the launch; stages past the
    /// first are opened with the debug switch, and the rule panel of stages 1-7 is closed.
    /// </summary>
    private void Play(int stage)
    {
        Start();
        if (stage > 1)
        {
            // DebugOn has to be clicked on the home screen before the stage menu is entered: with
            // a fresh save only stage 1 is unlocked, and the debug switch removes the locks.
            Run("click DebugOn");
        }
        Run("click EnterStageMenu", "click Stage#" + stage);
        if (stage <= 7)
        {
            // Touches made while the rule panel is open do not move the bar, and the 0.3 s wait
            // lets play resume before the caller's first command.
            Run("click _closeRuleButton", "wait 0.3");
        }
    }

    private static string Text(string name)
    {
        // GetComponent gives null when the object has no Text, so reading text then throws a
        // NullReferenceException.
        return Program.Find(name).GetComponent<Text>().text;
    }

    private static string Sprite(string name)
    {
        // Tests use the sprite name to read a button's state icon, such as TapticOn against
        // TapticOff.
        return Program.Find(name).GetComponent<Image>().sprite.name;
    }

    private static Rigidbody2D Body(string name)
    {
        return Program.Find(name).GetComponent<Rigidbody2D>();
    }

    private static int Count(string name)
    {
        // Replace strips every "(Clone)", so both "Block(Clone)" and "Block(Clone)(Clone)" count
        // as Block. activeInHierarchy also checks the destroyed flag, so destroyed objects and
        // objects under inactive parents are left out.
        return Engine.Objects.Count(go => go.name.Replace("(Clone)", "") == name && go.activeInHierarchy);
    }

    private string Since(int mark)
    {
        // mark is an earlier Output length; Substring throws if the output has since become
        // shorter than the mark.
        return Output.ToString().Substring(mark);
    }

    private static string Hash(string file)
    {
        // Gives 64 lowercase hex characters, the form compared with the hash stored in config.bin.
        return Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(file))).ToLowerInvariant();
    }

    private static string StoredHash(string configFile)
    {
        // Skips the leading four-byte Int32 and reads the length-prefixed string that BinaryWriter
        // writes; a shorter file makes ReadString throw, so this is read only after the game has
        // rewritten the config.
        using (BinaryReader reader = new BinaryReader(File.OpenRead(configFile)))
        {
            reader.ReadInt32();
            return reader.ReadString();
        }
    }

    [Fact]
    public void StartLoadsDeviceLanguageServicesAndSaveFiles()
    {
        // The culture is set before Start so that the language picked from the device comes out as
        // Traditional Chinese.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
        Start();
        // Runs frames until both the analytics user and the banner have been logged, so the checks
        // below see the whole start-up log.
        Assert.True(FramesUntil(() => Output.ToString().Contains("[analytics] user Player") && Output.ToString().Contains("[ads] AdMob banner")));
        string output = Output.ToString();
        Assert.Contains("[analytics] collection on", output);
        Assert.Contains("[igaworks] plugin started", output);
        Assert.Contains("[igaworks] session started", output);
        Assert.Contains("[ads] Unity Ads initialised", output);
        Assert.Contains("[ads] AdMob banner 320x50 at Bottom shown", output);
        Assert.DoesNotContain("at Top shown", output);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "config.bin")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "game.bin")));
        Assert.Equal("ChineseTraditional", MLManager._Instance.Language);
        Assert.Equal("瞄準與發射", MLManager._Instance.Texts.RULE_TITLE_1);
    }

    [Fact]
    public void HomeButtonsSwitchTheirSettings()
    {
        Play(1);
        // Hitting Block#15 clears stage 1, and the clear panel's home button returns to the home
        // screen where the setting buttons sit.
        Run("contact Ball Block#15", "click _gameClearHomeButton");
        Run("click OnTapticEngineButtonClick");
        Assert.False(TapticManager.instance.isTapticOn);
        Assert.Equal("TapticOff", Sprite("OnTapticEngineButtonClick"));
        Run("click OnTapticEngineButtonClick");
        Assert.Equal("TapticOn", Sprite("OnTapticEngineButtonClick"));
        Run("click DebugOn");
        Assert.True(SaveManager.Instance.m_DebugMod);
        Run("click DebugOff");
        Assert.False(SaveManager.Instance.m_DebugMod);
        Run("click EnableLanguagePanel");
        Assert.True(Active("LanguageDebugPanel"));
        Run("click EnableLanguagePanel");
        Assert.False(Active("LanguageDebugPanel"));

        Run("click MuteButton");
        // While muted, a button click must log no audio line.
        int mark = Output.ToString().Length;
        Run("click DebugOff");
        Assert.Equal("SoundOff", Sprite("MuteButton"));
        Assert.DoesNotContain("[audio]", Since(mark));

        Run("click CloseAllAd");
        Assert.False(SaveManager.Instance.canShowAd);
        // Since(mark) still counts from before the DebugOff click, so this covers the CloseAllAd
        // click as well.
        Assert.Contains("[ads] AdMob banner 320x50 at Bottom hidden", Since(mark));
        Assert.Equal("SoundOff", Sprite("MuteButton"));
        mark = Output.ToString().Length;
        Run("click ClearStageData", "click EnterStageMenu");
        // Once ads are closed and the stage data is cleared, entering the menu shows no banner,
        // and stage 2 is locked again although stage 1 was cleared earlier in this test.
        Assert.DoesNotContain("shown", Since(mark));
        Assert.True(Program.Find("Stage#2").GetComponent<StageObject>().m_LockObject.activeSelf);
    }

    [Fact]
    public void LanguagePickerReloadsHomeInTheChosenLanguage()
    {
        Start();
        Run("click EnableLanguagePanel");
        CustomToggle first = Program.Find("LanguageToggle#1").GetComponent<CustomToggle>();
        CustomToggle second = Program.Find("LanguageToggle#2").GetComponent<CustomToggle>();
        // With the device culture left as it is, English is the picked toggle.
        Assert.Equal("English", first._label.text);
        Assert.Equal("繁體中文", second._label.text);
        Assert.True(first.isOn);
        Assert.False(second.isOn);

        Run("click LanguageToggle#2", "click OnSetLanguageButtonClick");
        Assert.Equal("ChineseTraditional", MLManager._Instance.Language);
        Assert.False(Active("LanguageDebugPanel"));
        Run("click EnterStageMenu", "click Stage#1");
        Assert.Equal("瞄準與發射", Text("m_RuleTitle"));
        // The review popup already holds translated text while it is hidden.
        Assert.Equal("你喜歡這款遊戲嗎？", Text("m_Review_Popup1_Text"));
    }

    [Fact]
    public void StageMenuPlaysOnlyOpenedStagesUnlessDebug()
    {
        Start();
        Run("click EnterStageMenu");
        Assert.Equal(10, Count("Stage"));
        // Ten stages with nine locks: a fresh save opens only the first.
        Assert.Equal(9, Count("Lock"));
        Run("click Stage#2");
        // Clicking the locked stage leaves the active scene at build index 1.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Run("click BackHomeScene");
        Assert.True(Active("HomeGUIManager"));
        Run("click DebugOn", "click EnterStageMenu");
        // With debug on, no stage keeps its lock, so the locked stage 3 opens.
        Assert.Equal(0, Count("Lock"));
        Run("click Stage#3");
        Assert.Equal("STAGE 3", Text("_stageTitle"));
    }

    [Fact]
    public void StageStartsFromItsFileWithTheRulePanel()
    {
        Start();
        Run("click DebugOn", "click EnterStageMenu", "click Stage#6");
        // Stage 6 builds 75 blocks from its stage file and sets its own background, music and item
        // drop rates.
        Assert.Equal(75, Count("Block"));
        Assert.Equal("STAGE 6", Text("_stageTitle"));
        Assert.Equal("Background2", Sprite("_backGround"));
        Assert.Contains("[audio] BGM plays BGM3 (loop)", Output.ToString());
        // Stage 6's rates are 0.1 for expand, 0.1 for penetrating and 0.2 for split.
        Assert.Equal(new[] { 0.1f, 0.1f, 0.2f }, new[] { DefineGame.dropItemRateExpand, DefineGame.dropItemRatePenetrating, DefineGame.dropItemRateSplit });
        Assert.True(FramesUntil(() => Output.ToString().Contains("[analytics] Stage_Start Stage_Id=6")));

        Animator rule = Program.Find("_ruleAnimator").GetComponent<Animator>();
        Assert.True(rule.GetBool("Open"));
        Run("touch 1080 960");
        // The rule panel is still open, so the touch leaves the bar at 0.
        Assert.Equal(0f, Body("Bar").position.x);
        Run("release", "click _closeRuleButton", "wait 0.3", "touch 1080 960");
        Assert.False(rule.GetBool("Open"));
        Assert.NotEqual(0f, Body("Bar").position.x);
    }

    [Fact]
    public void TouchAimsAndReleaseLaunches()
    {
        Play(1);
        Run("touch 1080 960");
        // Touches at 0 and 1080 give -5.77 and 5.77, yet 675 gives about 2.0 rather than the 1.44
        // a straight line between those two would give, which fits a limit of ±5.77 on the bar's
        // x.
        Assert.Equal(5.77f, Body("Bar").position.x, 2);
        Run("touch 0 960");
        Assert.Equal(-5.77f, Body("Bar").position.x, 2);
        Run("touch 675 960");
        Assert.Equal(2.0f, Body("Bar").position.x, 1);
        // Before launch the ball follows the bar.
        Assert.Equal(Body("Bar").position.x, Body("Ball").position.x);
        Assert.Equal("00:00.00", Text("_playTime"));

        Vector2 start = Body("Ball").position;
        Run("release", "wait 1");
        Vector2 velocity = Body("Ball").velocity;
        Assert.Equal(DefineGame.shootForce, velocity.magnitude, 2);
        // Atan2 gives radians, and Rad2Deg turns them into degrees to compare with shootAngle.
        Assert.Equal(DefineGame.shootAngle, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, 1);
        Assert.True(Body("Ball").position.y > start.y + 10);
        // Substring(3) drops the minutes, so "00:01.00" becomes "01.00", read as 1.0 with a
        // culture-free decimal point.
        Assert.Equal(1.0, double.Parse(Text("_playTime").Substring(3), CultureInfo.InvariantCulture), 1);
    }

    [Fact]
    public void BallHitsBlocksByTheirKind()
    {
        Play(3);
        GameObject normal = Program.Find("Block#1");
        GameObject star = Program.Find("Block#8");
        GameObject grey = Program.Find("Block#16");
        Assert.Equal("Block2", normal.GetComponent<SpriteRenderer>().sprite.name);

        Run("contact Ball Block#16", "contact Ball Block#8", "contact Ball Block#1");
        Assert.True(grey != null);
        // The stub's == treats a destroyed object as null, so these checks pass although the
        // variables still hold the objects.
        Assert.True(star == null);
        Assert.True(normal != null);
        // The first hit on Block#1 only turns its sprite from Block2 to Block1; the second hit
        // destroys it.
        Assert.Equal("Block1", normal.GetComponent<SpriteRenderer>().sprite.name);
        Run("contact Ball Block#1");
        Assert.True(normal == null);

        string output = Output.ToString();
        foreach (string sound in new[] { "UnbreakBlock", "TargetBlock", "Block", "BlockBreak" })
        {
            // The line ending is part of the match, so "Block" is not found inside "BlockBreak";
            // carriage returns are removed first.
            Assert.Contains("[audio] SE plays " + sound + "\n", output.Replace("\r", ""));
        }
        // Four contacts give three impact lines.
        Assert.Equal(3, output.Split('\n').Count(l => l.StartsWith("[taptic] impact")));
    }

    [Fact]
    public void ItemsExpandPenetrateSplitAndFallAway()
    {
        Play(1);
        // A rate of 1 for one kind and 0 for the others makes the broken block drop that kind, so
        // the next pickup is known: expand widens the bar to 1.5.
        DefineGame.SetStageItemRate(1, 0, 0, 0);
        Run("contact Ball Block#1", "contact GameItem Bar");
        Assert.Equal(1.5f, Program.Find("Bar").transform.localScale.x);

        DefineGame.SetStageItemRate(0, 1, 0, 0);
        Run("contact Ball Block#1", "contact GameItem Bar");
        // After the penetrating item, the block clones left are triggers, so the ball passes
        // through them.
        Assert.All(Engine.Objects.Where(go => go.name == "Block(Clone)"), go => Assert.True(go.GetComponent<Collider2D>().isTrigger));

        DefineGame.SetStageItemRate(0, 0, 1, 0);
        Run("contact Ball Block#1", "contact GameItem Bar");
        Assert.Equal(3, Count("Ball"));

        DefineGame.SetStageItemRate(1, 0, 0, 0);
        Run("contact Ball Block#1");
        Assert.Equal(1, Count("GameItem"));
        // An item that parts from Bottom is gone.
        Run("part GameItem Bottom");
        Assert.Equal(0, Count("GameItem"));

        // The invariant culture keeps a dot as the decimal point, whatever culture an earlier test
        // has set.
        string expandTime = "wait " + DefineGame.expandTime.ToString(CultureInfo.InvariantCulture);
        Run(expandTime);
        Assert.Equal(1f, Program.Find("Bar").transform.localScale.x);

        Run("contact Ball Block#1", "contact GameItem Bar", "touch 540 960", "release", "click _pauseButton", "click _pauseResumeButton", "wait 0.3", expandTime);
        // A pause and resume in the middle still lets the expansion end after expandTime.
        Assert.Equal(1f, Program.Find("Bar").transform.localScale.x);
    }

    [Fact]
    public void BlocksDropWarnAndTheGameEnds()
    {
        Play(1);
        Run("touch 540 960", "release", "wait 5.5");
        // After 5.5 s of play the Blocks group has moved down to y -1.
        Assert.Equal(-1f, Program.Find("Blocks").transform.position.y);
        Run("contact Ball Bottom");
        Assert.True(Active("_gameOverTapPanel"));
        Run("click _gameOverTapButton");
        Assert.False(Active("_gameOverTapPanel"));
        Assert.True(Active("_gameoverHomeButton"));
        Assert.True(Active("_gameoverRetryButton"));

        Run("click _gameoverRetryButton", "click _closeRuleButton", "wait 0.3", "touch 540 960", "release", "wait 56");
        // 56 s after launch a warning shows, and the game is not over yet; 16 s more ends it.
        Assert.True(Active("_warningUI"));
        Assert.False(Active("_gameOverTapPanel"));
        Run("wait 16");
        Assert.True(Active("_gameOverTapPanel"));
    }

    [Fact]
    public void ClearingAStageOpensAndSavesTheNext()
    {
        Play(1);
        // A single hit on Block#15 clears stage 1.
        Run("contact Ball Block#15");
        Assert.True(Active("_gameClearPanel"));
        Run("click _gameClearNextButton");
        Assert.Equal("STAGE 2", Text("_stageTitle"));

        // The restart reads the saved progress: stage 2 is open and stage 3 is still locked.
        Engine.Reset();
        Start();
        Run("click EnterStageMenu");
        Assert.False(Program.Find("Stage#2").GetComponent<StageObject>().m_LockObject.activeSelf);
        Assert.True(Program.Find("Stage#3").GetComponent<StageObject>().m_LockObject.activeSelf);
        Run("click Stage#2");
        Assert.Equal("STAGE 2", Text("_stageTitle"));
    }

    [Fact]
    public void PauseAndResumeBringBackThePlay()
    {
        Start();
        Run("click DebugOn", "click EnterStageMenu", "click Stage#1", "click _closeRuleButton", "wait 0.3", "touch 540 960", "release", "wait 0.5");
        Vector2 velocity = Body("Ball").velocity;
        // Three ways to pause, each with its resume: the pause button, sending the app to the
        // background, and the debug button.
        foreach (string[] pause in new[] { new[] { "click _pauseButton", "click _pauseResumeButton" }, new[] { "background", "click _pauseResumeButton" }, new[] { "click _debugButton", "click _debugButton" } })
        {
            Run(pause[0]);
            Assert.True(Active("_pausePanel") || Active("_debugUI"));
            string time = Text("_playTime");
            Vector2 position = Body("Ball").position;
            // One second passes while paused; 0.1 s after the resume the ball, its velocity and
            // the timer are still frozen, and 0.2 s later the ball has its old velocity back.
            Run("foreground", "wait 1", pause[1], "wait 0.1");
            Assert.Equal(Vector2.zero, Body("Ball").velocity);
            Assert.Equal(position, Body("Ball").position);
            Assert.Equal(time, Text("_playTime"));
            Run("wait 0.2");
            Assert.False(Active("_pausePanel") || Active("_debugUI"));
            Assert.Equal(velocity, Body("Ball").velocity);
            Assert.NotEqual(time, Text("_playTime"));
        }
    }

    [Theory]
    [InlineData("_reward1OKButton", "_reward2OKButton", "[review] store review page opened")]
    [InlineData("_reward1MediocreButton", "_reward3OKButton", "[url] https://goo.gl/forms/YOUR_GOOGLE_FORM_ID")]
    [InlineData("_reward1NoButton", "_reward3OKButton", "[url] https://goo.gl/forms/YOUR_GOOGLE_FORM_ID")]
    public void PauseShowsAVideoAndStageTenAsksForAReview(string answer, string next, string shows)
    {
        Play(10);
        // On stage 10 the pause shows a Unity Ads video, and the interstitial panel stays hidden.
        Run("click _pauseButton");
        Assert.Contains("[ads] Unity Ads video shown", Output.ToString());
        Assert.False(Active("_interstitialPanel"));
        Run("click _pauseResumeButton", "wait 0.3");

        // These four hits clear stage 10, which opens the first review panel.
        Run("contact Ball Block#29", "contact Ball Block#24", "contact Ball Block#22", "contact Ball Block#17");
        Assert.True(Active("_gameClearPanel"));
        Assert.True(Active("_reward1Panel"));
        Assert.False(SaveManager.Instance._isNeedReview);
        // The OK answer leads to the second panel and the store review; the mediocre and no
        // answers lead to the third panel and the form link.
        Run("click " + answer, "click " + next);
        Assert.Contains(shows, Output.ToString());
        Assert.False(Active("_reward1Panel") || Active("_reward2Panel") || Active("_reward3Panel"));
    }

    [Fact]
    public void TwitterButtonsShareTheResult()
    {
        Play(1);
        Run("touch 540 960", "release", "contact Ball Bottom", "click _gameOverTapButton", "click _gameoverTwitterButton");
        // %20 is the encoded space and %21 the encoded exclamation mark.
        Assert.Contains("[url] https://twitter.com/intent/tweet?text=Game%20over%20on%20stage%201.%20I%20will%20try%20again%21", Output.ToString());
        Run("click _gameoverRetryButton", "click _closeRuleButton", "wait 0.3", "contact Ball Block#15", "click _gameClearTwitterButton");
        Assert.Contains("[url] https://twitter.com/intent/tweet?text=I%20cleared%20stage%201%21", Output.ToString());
    }

    [Fact]
    public void SaveDataIsEncryptedHashedAndRepaired()
    {
        Play(1);
        Run("contact Ball Block#15");
        string game = Path.Combine(Application.persistentDataPath, "game.bin");
        string config = Path.Combine(Application.persistentDataPath, "config.bin");
        Assert.Contains("StageSaveObjects", SaveManager.Instance.Game.JsonStageData);
        // The JSON text is held in memory but does not appear in the bytes of game.bin.
        Assert.DoesNotContain("StageSaveObjects", Encoding.UTF8.GetString(File.ReadAllBytes(game)));
        Assert.Equal(Hash(game), StoredHash(config));
        Assert.Equal(10, SaveManager.Instance.stageFileNames.Count);
        Assert.DoesNotContain("File損壞", Output.ToString());

        // The range [..10] keeps only the first 10 bytes of config.bin, so Start must write the
        // config again; the save still loads and the stored hash matches once more.
        File.WriteAllBytes(config, File.ReadAllBytes(config)[..10]);
        Engine.Reset();
        Start();
        Assert.Contains("StageSaveObjects", SaveManager.Instance.Game.JsonStageData);
        Assert.Equal(Hash(game), StoredHash(config));

        byte[] changed = File.ReadAllBytes(game);
        // Flipping the lowest bit of the first byte breaks the hash check, so Start logs the
        // File損壞 line and writes game.bin again with a matching hash.
        changed[0] ^= 1;
        File.WriteAllBytes(game, changed);
        Engine.Reset();
        Start();
        Assert.Contains("File損壞", Output.ToString());
        Assert.NotEqual(changed, File.ReadAllBytes(game));
        Assert.Equal(Hash(game), StoredHash(config));
        Assert.Equal(10, SaveManager.Instance.stageFileNames.Count);
    }
}
