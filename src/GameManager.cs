/*
 * Runs one play session as a singleton: Start adjusts ad banners and calls Init, which sizes the
 * camera, prepares content and the stage, registers the first ball and enters the Start state.
 * SetState swaps the delegates that Update and FixedUpdate call, so each state runs its own logic:
 * aiming until the mouse is released, then bar movement, play time and timed block drops. Other
 * scripts report back through CheckGameOver, CheckShowWarning, CheckGameClear and TakeItem, which
 * apply timed bar expansion, timed penetrating mode and ball splitting.
 */
using UnityEngine;
using Events = UnityEngine.Events;
using UnityMyGoogleAds;
using UnityMyMultiLanguage;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public enum BarState
    {
        Normal,
        Expand
    }

    public enum GameState
    {
        Start,
        Game,
        Pause,
        TapClear,
        TapOver,
        EndClear,
        EndOver
    }
    public enum GameMode
    {
        Stage,
        Marathon
    }
    public ContentManager _contentManager;
    public MapCreater _mapCreater;
    public UIManager _uIManager;
    public ShareMessage _shareMessage;
    public GameSceneLanguageManager _languageManager;
    public DebugManager _debugManager;
    public static GameManager instance { get; private set; }
    public Vector2 _startBallPos;
    /// <summary>
    /// Subtracted from _wallBroad, scaled by the bar's x scale, to get the largest x the bar's
    /// centre may reach.
    /// </summary>
    float _barWidth = 1.875f;
    float _wallWidth = 0.35f;//超出左右邊界多少
    float _wallBroad = 7.645f;//左右邊界
    /// <summary>
    /// The bar centre's x stays within plus or minus this value; set by SetBarExpandState, e.g.
    /// 7.645 - 1.875 = 5.77 at normal size.
    /// </summary>
    float _barLimit;
    /// <summary>
    /// Physics time since the last block drop began.
    /// </summary>
    float _blockDropTimeing;
    public string _stageTitleFormat = "STAGE {0}";
    public string _marathonTitleFormat = "LV {0}";
    int expandLevelLimit = 3;
    /// <summary>
    /// 目前擴增等級級距
    /// </summary>
    /// <returns>目前擴增等級級距</returns>
    int _currentExpandLevel;
    float _currentExpandTime;
    float _currentPenetratingTime;
    float _startDelayTime;
    public float _startDelayTimeSetting = 0.2f;
    /// <summary>
    /// <para>棒子參考</para>
    /// <para>使用標籤必須為為"Bar"</para>
    /// </summary>
    public Collider2D _bar;
    public Rigidbody2D _barRig;
    public BallController _ball;
    GameState _gameState;
    GameState _pauseTempState;
    BarState _barState;
    bool _isPenetrating;
    float _cameraSize = 14.25f;
    GameMode _gameMode;
    int _currentStageIndex;
    int _marathonLevel = 1;
    /// <summary>
    /// Target position for the bar, updated from the mouse and applied in the physics step; its x
    /// also places the ball before the shot.
    /// </summary>
    Vector2 _newBallPos;
    float _newBlockY;

    float _playTime;
    ItemDropRateObject itemDropRateObject;
    Events.UnityAction _update;
    Events.UnityAction _fixedUpdate;
    Events.UnityAction _expandUpdate;
    Events.UnityAction _penetratingUpdate;
    public bool isSkipIntersitialAd;

    private void Awake()
    {
        if (instance == null)
        {
            // The first instance becomes instance; any later one destroys its own object.
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        _barRig = _bar.GetComponent<Rigidbody2D>();
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// 顯示廣告橫幅後初始化遊戲
    /// </summary>
    private void Start()
    {

        if (SaveManager.Instance.canShowAd)
        {
            AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_RECTANGLE);
            AdMobManager.HideBannerView(AdMobManager.BannerType.FOOTER_BANNER);
            AdMobManager.ShowBannerView(AdMobManager.BannerType.TOP_BANNER);
        }
        Init();
    }
    /// <summary>
    /// 初始化遊戲（攝影機尺寸、關卡資料與遊戲狀態）
    /// </summary>
    private void Init()
    {
        // The half-height grows with the screen ratio but never drops below the 16:9 value, e.g.
        // (7.645 + 0.35) × 16/9 ≈ 14.21.
        _cameraSize = (_wallBroad + _wallWidth) * Mathf.Max(Utility.GetScreenRate(), 16f / 9);
        Camera.main.orthographicSize = _cameraSize;
        _uIManager.Init();
        _contentManager.Init();
        _newBallPos = _bar.transform.localPosition;
        _playTime = 0;
        switch (_gameMode)
        {
            case GameMode.Stage:
                // StageIndex is 1-based, while the file list, background and BGM are 0-based,
                // hence the -1.
                _currentStageIndex = PlayerPrefs.GetInt("StageIndex");
                _mapCreater.CreateStageMap(SaveManager.Instance.stageFileNames[_currentStageIndex - 1]);
                _uIManager.SetStafeTitle(string.Format(_stageTitleFormat, _currentStageIndex.ToString()));
                _uIManager.SetBackground(_currentStageIndex - 1);//init參數一律-1
                SaveManager.Instance._soundManager.PlayBGM(_currentStageIndex - 1);
                itemDropRateObject = _mapCreater.GetItemDropRate();
                DefineGame.SetStageItemRate(
                 itemDropRateObject.expandRate
                 , itemDropRateObject.penetratingRate
                , itemDropRateObject.splitRate
                , itemDropRateObject.laserRate
                );
                GoogleAnalyticsManager.LogIntEvent("Stage_Start", "Stage_Id", _currentStageIndex);
                break;
            case GameMode.Marathon:
                _uIManager.SetStafeTitle(string.Format(_marathonTitleFormat, _marathonLevel.ToString(string.Empty)));
                break;
        }
        _uIManager.SetPlayTime(_playTime);
        _contentManager.AddBall(_ball);
        SetState(GameState.Start);
        if (_languageManager._showRule)
        {
            // With a rule to show, the session starts paused behind the rule panel, so no aiming
            // input is read yet.
            SetState(GameState.Pause);
            _uIManager.OpenRulePanel();
        }
        // This sets _barLimit, which is 0 until now, so it must run before the first Update reads
        // it.
        SetBarExpandState(BarState.Normal);
        // SetState never assigns this slot and Update calls all three, so it needs a starting
        // value here.
        _penetratingUpdate = EmptyUpdate;
        _debugManager.Init();

    }

    private void Update()
    {
        // Each slot holds a state-specific method or EmptyUpdate and must never be null.
        _update();
        _expandUpdate();
        _penetratingUpdate();
    }
    private void FixedUpdate()
    {
        _fixedUpdate();
    }

    private void StartUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            MoveCharacter();
            // Before the shot the bar is moved every frame the button is held, and the ball
            // follows its x.
            _barRig.MovePosition(_newBallPos);
            _ball.MoveBall(_newBallPos.x);
        }


        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the button is what starts play.
            ShootBall();
            SetState(GameState.Game);
        }
    }
    private void GameFixedUpdate()
    {
        // Input sets the target in Update; the bar is moved here, in the physics step.
        _barRig.MovePosition(_newBallPos);
        _playTime += Time.fixedDeltaTime;
        _uIManager.SetPlayTime(_playTime);
        BlockDrop();
    }
    private void GameUpdate()
    {
        _uIManager.SetPlayTime(_playTime);
        MoveCharacter();
    }
    private void EmptyUpdate()
    {

    }
    private void ShootBall()
    {

        // The unit x axis rotated by shootAngle about z, e.g. 60° gives (0.5, 0.866), then scaled
        // by the shot force.
        Vector3 shootVector = Quaternion.AngleAxis(DefineGame.shootAngle, Vector3.forward) * Vector3.right;
        _ball.Shoot(shootVector * DefineGame.shootForce);
    }
    /// <summary>
    /// 用污標鍵控制棒子移動<code>Input.GetMouseButton(0)</code>
    /// </summary>
    private void MoveCharacter()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 newPos = _bar.transform.localPosition;
            // Only x follows the mouse, clamped to plus or minus _barLimit; y and z stay at the
            // bar's current local values.
            newPos.x = Mathf.Clamp(mouse.x, -_barLimit, _barLimit);
            _newBallPos = newPos;
        }
    }


    /// <summary>
    /// 方塊向下降
    /// </summary>
    private void BlockDrop()
    {
        // E.g. with blockDropTime 10 and a 0.02 s physics step, a new one-unit drop starts about
        // every 500 steps, and the same value makes ContentManager move 0.2 units per step.
        if (_blockDropTimeing >= DefineGame.blockDropTime)
        {
            _contentManager._dropBlock = true;
            _newBlockY = _contentManager.GetNewBlockY();
            // 掉完再判斷
            Invoke("CheckGameOver", 0.3f);
            // Invoke looks these methods up by their string names, so they must keep these names.
            Invoke("CheckShowWarning", 0.3f);
            _blockDropTimeing = 0;
        }
        else
        {
            _blockDropTimeing += Time.fixedDeltaTime;
        }
        // The row keeps moving in later steps until ContentManager.BlockDrop reaches _newBlockY
        // and clears the flag.
        if (_contentManager._dropBlock)
        {
            _contentManager.BlockDrop(_newBlockY);
        }
    }

    /// <summary>
    /// 判斷是否遊戲結束
    /// </summary>
    public void CheckGameOver()
    {
        // Outside the Game state this does nothing, so a delayed check that fires after a pause or
        // an ending is ignored.
        if (_gameState == GameState.Game)
        {
            // The session is lost when no ball is left or any block has reached gameOverLimit.
            if (_contentManager.IsBallEmpty() || _contentManager.IsBlockUnderLimit(DefineGame.gameOverLimit))
            {
                Debug.Log("Game Over");
                GameOver();
            }
        }
    }
    /// <summary>
    /// 判斷是否警報
    /// </summary>
    public void CheckShowWarning()
    {
        // Switches the warning both on and off, depending on whether any block is at or below
        // warningLimit.
        _uIManager.WarningToggle(_contentManager.IsBlockUnderLimit(DefineGame.warningLimit));
    }
    /// <summary>
    /// 判斷是否關卡結束，只有關卡模式<code>_gameMode == StageModel</code>才成立
    /// </summary>
    public void CheckGameClear()
    {
        if (_gameMode == GameMode.Stage)
        {
            // Reached from ContentManager.RemoveBlock only after a Target block has left the list.
            if (_contentManager.IsTargetBlockClear())
            {
                Debug.Log("Game Clear");
                GameClear();
            }
        }
    }

    /// <summary>
    /// 設定遊戲狀況（依不同狀態設定不同對應function"更新"、"後更新"、"擴增棒子更新"）
    /// </summary>
    /// <param name="state">遊戲狀態＜ref>=<see cref="GameState"/></param>
    private void SetState(GameState state)
    {
        // _penetratingUpdate is not part of this switch, so the penetrating timer keeps counting
        // in every state.
        switch (state)
        {
            case GameState.Start:
                _update = StartUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
            // Pause stops the expand timer, so Game starts it again while the bar is expanded.
            case GameState.Game:
                _update = GameUpdate;
                _fixedUpdate = GameFixedUpdate;
                if (_currentExpandLevel > 0)
                {
                    _expandUpdate = BarExpandUpdate;
                }
                break;
            case GameState.Pause:
                _update = EmptyUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
            case GameState.TapClear:
                _update = EmptyUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
            case GameState.TapOver:
                _update = EmptyUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
            case GameState.EndClear:
                _update = EmptyUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
            case GameState.EndOver:
                _update = EmptyUpdate;
                _fixedUpdate = EmptyUpdate;
                _expandUpdate = EmptyUpdate;
                break;
        }
        _gameState = state;
    }
    /// <summary>
    /// 擴增棒子的時間計數器
    /// </summary>
    private void BarExpandUpdate()
    {
        // Counts frame time; reaching expandTime returns the bar to normal, which also resets the
        // level to 0.
        _currentExpandTime += Time.deltaTime;
        if (_currentExpandTime >= DefineGame.expandTime)
        {
            SetBarExpandState(BarState.Normal);
        }
    }
    /// <summary>
    /// 球體附魔穿透的時間計數器
    /// </summary>
    private void BallPenetratingUpdate()
    {
        _currentPenetratingTime += Time.deltaTime;
        if (_currentPenetratingTime >= DefineGame.penetratingTime)
        {
            // Ending penetrating mode switches blocks and balls back and stops this timer.
            SetBallPenetrating(false);
        }
    }

    /// <summary>
    /// 方塊擴增效果生效（大小與可反彈的位置）
    /// </summary>
    /// <param name="barState">
    /// <para>棒子參考</para>
    /// <para>0. 棒子正常尺寸</para>
    /// <para>1. 棒子擴增尺寸</para></param>
    private void SetBarExpandState(BarState barState)
    {
        Vector3 newScale = Vector3.one;
        switch (barState)
        {
            case BarState.Normal:
                _currentExpandLevel = 0;
                newScale = Vector3.one;
                _bar.transform.localScale = newScale;
                _barLimit = _wallBroad - _barWidth;
                _expandUpdate = EmptyUpdate;
                break;
            case BarState.Expand:
                // Each pickup raises the level, up to 3; e.g. if expandSize were 0.5, level 2
                // gives an x scale of 2 and a limit of 7.645 - 1.875 × 2 = 3.895.
                _currentExpandLevel += 1;
                _currentExpandLevel = Mathf.Min(_currentExpandLevel, expandLevelLimit);
                float newX = _currentExpandLevel * DefineGame.expandSize + 1;
                newScale = new Vector3(newX, 1, 1);
                _bar.transform.localScale = newScale;
                // Each pickup restarts the timer.
                _currentExpandTime = 0.0f;
                _expandUpdate = BarExpandUpdate;
                _barLimit = _wallBroad - (_barWidth) * newX;
                break;
        }
    }
    /// <summary>
    /// 球體附魔穿透效果生效（檢碰參考與穿透計數器）
    /// </summary>
    /// <param name="isActive">開啟（true）或關閉（false）</param>
    private void SetBallPenetrating(bool isActive)
    {
        if (isActive)
        {
            // A pickup while the mode is already active restarts the timer.
            _currentPenetratingTime = 0.0f;
            _contentManager.TogglePenetrating(true);
            _penetratingUpdate = BallPenetratingUpdate;
        }
        else
        {
            _contentManager.TogglePenetrating(false);
            _penetratingUpdate = EmptyUpdate;
        }
    }
    /// <summary>
    /// 球體分裂
    /// </summary>
    private void SetBallSplit()
    {
        _contentManager.BallSplit();
    }

    /// <summary>
    /// 執行道具效果
    /// </summary>
    /// <param name="itemType">道具類型</param>
    public void TakeItem(GameItem.ItemType itemType)
    {
        // Any other value, such as Max, has no effect.
        switch (itemType)
        {
            case GameItem.ItemType.Expand:
                SetBarExpandState(BarState.Expand);
                break;
            case GameItem.ItemType.Penetrating:
                SetBallPenetrating(true);
                break;
            case GameItem.ItemType.Split:
                SetBallSplit();
                break;
        }
    }

    /// <summary>
    /// 遊戲暫停，通常按鍵觸發
    /// </summary>
    public void GamePause()
    {
        // The state to return to in GameResume.
        _pauseTempState = _gameState;
        _contentManager.Pause();
        SetState(GameState.Pause);
        SaveManager.Instance._soundManager.PlayCommonSE(SoundManager.CommonSEType.GamePause);
    }
    /// <summary>
    /// 遊戲繼續，通常按鍵觸發
    /// </summary>
    public void GameResume()
    {
        _contentManager.Resume();
        _uIManager.ControlPanel(_pauseTempState);
        SetState(_pauseTempState);

    }

    /// <summary>
    /// 遊戲結束：球體或方塊碰到設定的標記線
    /// </summary>
    private void GameOver()
    {
        _contentManager.Pause();
        // All balls are destroyed and the list is emptied while the game-over panel is shown.
        _contentManager.RemoveBallAll();
        _uIManager.ControlPanel(GameState.TapOver);
        SetState(GameState.TapOver);
        _uIManager.ControlPanel(GameState.TapOver);
        SaveManager.Instance._soundManager.PlayCommonSE(SoundManager.CommonSEType.Gameover);
    }
    /// <summary>
    /// 暫停按鈕後接面板執行
    /// </summary>
    public void GameOverTap()
    {
        // Moves to the final EndOver state, where every update slot is empty.
        SetState(GameState.EndOver);
        _contentManager.Pause();
    }
    /// <summary>
    /// 關卡完成：目標方塊全數摧毀
    /// </summary>
    private void GameClear()
    {
        if (SaveManager.Instance._isNeedReview)
        {
            // Only when the SaveManager flag is still set and stage 10 is cleared is the show flag
            // raised and the first flag cleared, so this happens once.
            if (_currentStageIndex == 10)
            {
                SaveManager.Instance.isShowReview = true;
                SaveManager.Instance._isNeedReview = false;
            }
        }
        _contentManager.Pause();
        SetState(GameState.EndClear);
        _uIManager.ControlPanel(_gameState);
        SaveManager.Instance._soundManager.PlayCommonSE(SoundManager.CommonSEType.GameClear);
        // Records Open for the cleared stage index.
        StageSaveData.SaveGameData(_currentStageIndex, StageStateType.Open);
        GoogleAnalyticsManager.LogIntEvent("Stage_Clear", "Stage_Id", _currentStageIndex);
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Only an active session is paused when the app goes to the background, and the flag
            // is set before GamePause runs.
            if (_gameState == GameState.Start || _gameState == GameState.Game)
            {
                isSkipIntersitialAd = true;
                GamePause();
                _uIManager.ControlPanel(GameState.Pause);
            }
        }
    }
}
