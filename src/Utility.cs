using UnityEngine;

/// <summary>
/// Screen and path helpers shared by the game scripts.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Height over width, e.g. 1920 / 1080 = 1.78.
    /// </summary>
    public static float GetScreenRate()
    {
        return (float)Screen.height / Screen.width;
    }

    public static string GetPath(string path)
    {
        return SaveManager.GetPath(path);
    }

    /// <summary>
    /// Canvas units per ad dp: dp to pixels (dpi / 160), then pixels to the 1080-wide canvas.
    /// </summary>
    public static float GetAdsScale()
    {
        return Screen.dpi / 160.0f * 1080.0f / Screen.width;
    }

    /// <summary>
    /// True for screens taller than 2:1, such as the iPhone X.
    /// </summary>
    public static bool IsIPhoneX()
    {
        return GetScreenRate() > 2.0f;
    }
}
