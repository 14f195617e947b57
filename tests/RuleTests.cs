/*
 * Plays the main game build through host commands to check rules that other tests miss: item drops
 * and limits, progression past the last stage, the results-per-video count, pausing, review flags,
 * stages without rules, language loading and the toggle group. Helpers find live objects by name
 * with "(Clone)" removed, so instantiated prefabs match. A block hit is sent as a contact between
 * the ball and the nth active block. PlayStageOne closes the rule panel and then sets item rates,
 * while PlayStage uses debug mode to reach later stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityMyMultiLanguage;
using Xunit;

/// <summary>
/// Rules of the game that the other tests do not reach: edge cases of the save list, item
/// bands and limits, the last stage, the result-ad count, the review flag, stages without rules,
/// language files and the picker's toggle group.
/// </summary>
public class RuleTests : World
{
    private static List<GameObject> ActiveObjects(string name)
    {
        // Only objects active in the hierarchy count, and the "(Clone)" suffix is stripped so that
        // instances match their prefab's name.
        return Engine.Objects.Where(go => go.activeInHierarchy && go.name.Replace("(Clone)", "") == name).ToList();
    }

    /// <summary>
    /// The ball hits the first block that matches, through the host's contact command.
    /// </summary>
    private void Hit(Func<Block, bool> which)
    {
        // FindIndex returns -1 when nothing matches, and the assert catches that case. The
        // zero-based index plus one gives the one-based number that the contact command uses.
        int n = ActiveObjects("Block").FindIndex(go => which(go.GetComponent<Block>()));
        Assert.True(n >= 0, "no such block");
        Run("contact Ball Block#" + (n + 1));
    }

    private void BreakOneLifeBlock()
    {
        // A normal block with one life is chosen so that a single contact breaks it.
        Hit(b => b._blockType == Block.BlockType.Normal && b._life == 1);
    }

    private void BreakAllStars()
    {
        // The star count is taken once, before any hit. Each pass then finds the first active star
        // again, so the index stays right as broken stars drop out of the active list.
        int stars = ActiveObjects("Block").Count(go => go.GetComponent<Block>()._blockType == Block.BlockType.Target);
        for (int i = 0; i < stars; i++)
        {
            Hit(b => b._blockType == Block.BlockType.Target);
        }
    }

    /// <summary>
    /// Stage 1 after its rule panel is closed, with the given item rates.
    /// </summary>
    private void PlayStageOne(float expand, float penetrating, float split)
    {
        Start();
        // Item rates are set after the stage opens, so they apply to the blocks broken next. The
        // fourth rate is always 0.
        Run("click EnterStageMenu", "click Stage#1", "click _closeRuleButton", "wait 0.3");
        DefineGame.SetStageItemRate(expand, penetrating, split, 0);
    }

    /// <summary>
    /// A stage opened through debug mode.
    /// </summary>
    private void PlayStage(int stage)
    {
        Start();
        // DebugOn is clicked before the menu so that a stage past the first can be opened from a
        // fresh save.
        Run("click DebugOn", "click EnterStageMenu", "click Stage#" + stage);
    }

    private void PickUpItem()
    {
        // Catching an item is simulated as a contact between the item and the bar.
        Run("contact GameItem Bar");
    }

    private static int BallCount()
    {
        // Counts every active object that has a BallController, whatever its name.
        return Engine.Objects.Count(go => go.activeInHierarchy && go.GetComponent<BallController>() != null);
    }

    [Fact]
    public void EveryLanguageHasEveryTextAndEveryStageFileIsComplete()
    {
        Start();
        string list = Resources.Load<TextAsset>("UnityMyMultiLanguage/LanguagesPathKeyword").text;
        // Splits on both CR and LF and drops empty entries, so either line ending gives one folder
        // per line.
        string[] folders = list.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(folders.Length, MLManager._Instance.GetLanguagesType().Count);
        for (int i = 0; i < folders.Length; i++)
        {
            MLManager._Instance.LoadLanguage(i);
            Assert.Equal(folders[i], MLManager._Instance.Language);
            // Every public string property of MLTexts must be non-empty in every language, checked
            // after that language's index is loaded.
            foreach (PropertyInfo property in typeof(MLTexts).GetProperties().Where(p => p.PropertyType == typeof(string)))
            {
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(MLManager._Instance.Texts)), folders[i] + " " + property.Name);
            }
        }

        Assert.Equal(10, SaveManager.Instance.stageFileNames.Count);
        foreach (string stage in SaveManager.Instance.stageFileNames)
        {
            MapObject map = FileLoad.LoadFile<MapObject>("Stages/" + stage);
            // Each stage map must hold exactly width × height cells and at least one star.
            Assert.Equal(map.width * map.height, map.data.Count);
            Assert.Contains(MapObjectType.Star, map.data);
        }
    }

    [Fact]
    public void ShortSavedListIsExtendedAndSavingPastTheLastStageChangesNothing()
    {
        Start();
        StageSaveDatas saved;
        // StageSaveDatas is a struct, so it can be filled without new. Only stages 0 to 2 are
        // saved, all as open.
        saved.StageSaveObjects = Enumerable.Range(0, 3)
            .Select(i => new StageSaveObject { stageIndex = i, stageStateType = StageStateType.Open }).ToList();
        SaveManager.Instance.Game.JsonStageData = JsonUtility.ToJson(saved);

        // Loading extends the three saved entries to all ten stage files: indices 0 to 9, the
        // first three still open and the seven added ones locked.
        List<StageSaveObject> stages = StageSaveData.LoadGameData().StageSaveObjects;
        Assert.Equal(SaveManager.Instance.stageFileNames.Count, stages.Count);
        Assert.Equal(Enumerable.Range(0, 10), stages.Select(s => s.stageIndex));
        Assert.All(stages.Take(3), s => Assert.Equal(StageStateType.Open, s.stageStateType));
        Assert.All(stages.Skip(3), s => Assert.Equal(StageStateType.Lock, s.stageStateType));

        // Index 10 is one past the last stage index, 9, so saving it must leave every state
        // unchanged.
        StageSaveData.SaveGameData(10, StageStateType.Open);
        Assert.Equal(stages.Select(s => s.stageStateType), StageSaveData.LoadGameData().StageSaveObjects.Select(s => s.stageStateType));
    }

    [Theory]
    [InlineData(1f, 0f, 0f, "Expand")]
    [InlineData(0f, 1f, 0f, "Penetrating")]
    [InlineData(0f, 0f, 1f, "Split")]
    [InlineData(0f, 0f, 0f, null)]
    public void BrokenBlockDropsTheItemOfItsBand(float expand, float penetrating, float split, string item)
    {
        // A rate of 1 makes that item certain and all zeros drop nothing. Items are identified by
        // their sprite name.
        PlayStageOne(expand, penetrating, split);
        BreakOneLifeBlock();
        List<string> items = ActiveObjects("GameItem").Select(go => go.GetComponent<SpriteRenderer>().sprite.name).ToList();
        Assert.Equal(item == null ? new string[0] : new[] { item }, items);
    }

    [Fact]
    public void ExpandStopsAtThreeLevelsAndTheBarStaysInsideTheWalls()
    {
        PlayStageOne(1, 0, 0);
        // Four expand items are picked up, but the scale stops at 2.5.
        for (int i = 0; i < 4; i++)
        {
            BreakOneLifeBlock();
            PickUpItem();
        }
        Run("touch 1080 300");
        Transform bar = Program.Find("Bar").transform;
        Assert.Equal(2.5f, bar.localScale.x, 3);
        // The touch drags the bar right until it stops at the wall. The expected centre is 7.645 −
        // 1.875 × 2.5 = 2.9575.
        Assert.Equal(7.645f - 1.875f * 2.5f, bar.position.x, 3);
    }

    [Fact]
    public void SplitNeverMakesMoreBallsThanTheLimit()
    {
        PlayStageOne(0, 0, 1);
        for (int i = 0; i < 5; i++)
        {
            BreakOneLifeBlock();
            PickUpItem();
            // The limit is checked after every one of the five splits, and by the end the ball
            // count reaches the limit.
            Assert.True(BallCount() <= DefineGame.ballCountLimit);
        }
        Assert.Equal(DefineGame.ballCountLimit, BallCount());
    }

    [Fact]
    public void NextAfterTheLastStageGoesToTheStageMenu()
    {
        PlayStage(10);
        BreakAllStars();
        Run("click _gameClearNextButton");
        Assert.NotEmpty(ActiveObjects("BackHomeScene"));
        Assert.Empty(ActiveObjects("GameManager"));
        // After the last stage, Next goes to the stage menu instead of another game, and the saved
        // StageIndex stays 10.
        Assert.Equal(10, PlayerPrefs.GetInt("StageIndex"));
    }

    [Fact]
    public void ResultVideoShowsOnEveryThirdResult()
    {
        PlayStage(8);
        for (int result = 1; result <= 3; result++)
        {
            if (result > 1)
            {
                Run("click _gameoverRetryButton");
            }
            // The ball is launched and then lost at the bottom, which counts as one result. The
            // counter runs 1, 2, 0, and the video count runs 0, 0, 1.
            Run("touch 540 500", "release", "contact Ball Bottom", "click _gameOverTapButton");
            Assert.Equal(result % 3, PlayerPrefs.GetInt("ShowInterstitialCount"));
            Assert.Equal(result / 3, Regex.Matches(Output.ToString(), Regex.Escape("[ads] Unity Ads video shown")).Count);
        }
    }

    [Fact]
    public void BackgroundPauseSkipsTheVideoForThatPauseOnly()
    {
        PlayStage(8);
        // Backgrounding during play and then resuming shows no video for that pause, but a later
        // pause through the button does show one.
        Run("touch 540 500", "release", "background", "foreground", "click _pauseResumeButton", "wait 0.3");
        Assert.DoesNotContain("[ads] Unity Ads video shown", Output.ToString());
        Run("click _pauseButton");
        Assert.Contains("[ads] Unity Ads video shown", Output.ToString());
    }

    [Fact]
    public void ClearingAStageOtherThanTenDoesNotAskForAReview()
    {
        PlayStage(8);
        Assert.True(SaveManager.Instance._isNeedReview);
        BreakAllStars();
        Assert.NotEmpty(ActiveObjects("_gameClearPanel"));
        Assert.Empty(ActiveObjects("_reward1Panel"));
        Assert.False(SaveManager.Instance.isShowReview);
        // Clearing stage 8 shows the clear panel without the reward panel, and leaves both review
        // flags as they were.
        Assert.True(SaveManager.Instance._isNeedReview);
    }

    [Fact]
    public void StageWithoutRuleStartsAtOnce()
    {
        PlayStage(8);
        Assert.False(Program.Find("GameSceneLanguageManager").GetComponent<GameSceneLanguageManager>()._showRule);
        Assert.False(Program.Find("_ruleAnimator").GetComponent<Animator>().GetBool("Open"));
        Run("touch 540 500", "release", "wait 0.1");
        // No rule panel opens, so touch and release launch the ball at once.
        Assert.True(Program.Find("Ball").transform.position.y > -10);
    }

    [Fact]
    public void LanguageFileSkipsCommentsTrimsKeysAndKeepsLineBreaks()
    {
        Start();
        MLTexts texts = MLManager._Instance.Texts;
        Assert.Equal("Aim and launch", texts.RULE_TITLE_1);
        // The description must contain a real newline between its two sentences.
        Assert.Equal("Drag the bar to aim.\nRelease to launch the ball.", texts.RULE_DESCRIPTION_1);
    }

    /// <summary>
    /// Language ends as the folder loaded, which MLImages uses as its path.
    /// </summary>
    [Theory]
    [InlineData("Chinese", "ChineseTraditional", "瞄準與發射")]
    [InlineData("Klingon", "English", "Aim and launch")]
    public void LanguageByNameMapsChineseAndFallsBackToEnglish(string name, string folder, string ruleTitle)
    {
        Start();
        MLManager manager = MLManager._Instance;
        // First loads a language other than the expected one, so the next assert shows that the
        // load by name really changes the text.
        manager.LoadLanguage(folder == "English" ? "ChineseTraditional" : "English");
        Assert.NotEqual(ruleTitle, manager.Texts.RULE_TITLE_1);

        manager.LoadLanguage(name);
        Assert.Equal(folder, manager.Language);
        Assert.Equal(ruleTitle, manager.Texts.RULE_TITLE_1);
    }

    [Fact]
    public void ToggleGroupReportsTheToggleTurnedOn()
    {
        Start();
        Run("click EnableLanguagePanel", "click LanguageToggle#2");
        CustomToggleGroup group = Program.Find("CustomToggleGroup").GetComponent<CustomToggleGroup>();
        // Toggle 2 on gives the zero-based index 1. With every toggle off, the group returns -1.
        Assert.Equal(1, group.GetActiveIndex());
        ActiveObjects("LanguageToggle").ForEach(go => go.GetComponent<CustomToggle>().isOn = false);
        Assert.Equal(-1, group.GetActiveIndex());
    }
}
