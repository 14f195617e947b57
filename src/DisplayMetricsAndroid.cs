using UnityEngine;

/// <summary>
/// Screen size in pixels from the display metrics of the current Android activity.
/// </summary>
public static class DisplayMetricsAndroid
{
    public static int WidthPixels { get { return GetMetric("widthPixels"); } }
    public static int HeightPixels { get { return GetMetric("heightPixels"); } }

    private static int GetMetric(string field)
    {
        // Every Java reference is released on leaving the block.
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var resources = currentActivity.Call<AndroidJavaObject>("getResources"))
        using (var metrics = resources.Call<AndroidJavaObject>("getDisplayMetrics"))
        {
            return metrics.Get<int>(field);
        }
    }
}
