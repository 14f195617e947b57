using UnityEngine;
using TapticPlugin;

/// <summary>
/// Haptic feedback on hits; the on/off setting is kept in PlayerPrefs.
/// </summary>
public class TapticManager : MonoBehaviour
{
    public enum TapticObjectType
    {
        Brick
    }

    public static TapticManager instance { get; private set; }

    /// <summary>
    /// Stored as 1 or 0; on at first start.
    /// </summary>
    public bool isTapticOn
    {
        get { return PlayerPrefs.GetInt("IsTapticOn", 1) == 1; }
        private set { PlayerPrefs.SetInt("IsTapticOn", value ? 1 : 0); }
    }

    void Awake()
    {
        // The first instance is kept across scenes; any later copy destroys its own object.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void ToggleTsptic()
    {
        isTapticOn = !isTapticOn;
    }

    public void LaunchTaptic(TapticObjectType type)
    {
        if (!isTapticOn || !TapticTrigger.IsSupport())
        {
            return;
        }
        switch (type)
        {
            case TapticObjectType.Brick:
                TapticTrigger.Impact(TapticTrigger.ImpactStyle.Light);
                break;
        }
    }
}
