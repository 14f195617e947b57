using UnityEngine;

/// <summary>
/// Plays the BGM and the sound effects on two AudioSources; the mute setting is kept in
/// PlayerPrefs.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum GameSEType
    {
        Block,
        BlockBreak,
        TargetBlock,
        UnbreakBlock,
        Penetrating,
        BallLost
    }

    public enum CommonSEType
    {
        ButtonClick,
        GamePause,
        Gameover,
        GameClear
    }

    public AudioSource _bgmSource;
    public AudioSource _seSource;
    /// <summary>
    /// One clip per stage; stages past the end wrap over the array.
    /// </summary>
    public AudioClip[] _bgmClips;
    /// <summary>
    /// Indexed by <see cref="GameSEType"/>.
    /// </summary>
    public AudioClip[] _gameSEClips;
    /// <summary>
    /// Indexed by <see cref="CommonSEType"/>.
    /// </summary>
    public AudioClip[] _commonSEClips;

    /// <summary>
    /// Stored as 1 or 0; off when never set.
    /// </summary>
    public bool isMute
    {
        get { return PlayerPrefs.GetInt("IsMute", 0) == 1; }
        private set { PlayerPrefs.SetInt("IsMute", value ? 1 : 0); }
    }

    /// <summary>
    /// In Start, so the AudioSources are wired before the saved mute state is put on them.
    /// </summary>
    private void Start()
    {
        SetSourcesMute();
    }

    public void PlayBGM(int stageIndex)
    {
        _bgmSource.clip = _bgmClips[stageIndex % _bgmClips.Length];
        _bgmSource.loop = true;
        _bgmSource.Play();
    }

    public void PlayGameSE(GameSEType type)
    {
        _seSource.PlayOneShot(_gameSEClips[(int)type]);
    }

    public void PlayCommonSE(CommonSEType type)
    {
        _seSource.PlayOneShot(_commonSEClips[(int)type]);
    }

    public void ToggleMute()
    {
        isMute = !isMute;
        SetSourcesMute();
    }

    private void SetSourcesMute()
    {
        _bgmSource.mute = isMute;
        _seSource.mute = isMute;
    }
}
