/// <summary>
/// Tuning values of the game, in world units and seconds. Walls stand at x ±7.645, the bar at
/// y -11 and the camera shows about y -14.25 to 14.25.
/// </summary>
public static class DefineGame
{
    /// <summary>
    /// Launch direction in degrees from +x.
    /// </summary>
    public const float shootAngle = 60.0f;
    /// <summary>
    /// Ball speed in units per second, held by BallController after each bounce.
    /// </summary>
    public const float shootForce = 15.0f;
    public const float ballSplitAngle = 20.0f;
    public const int ballCountLimit = 30;
    /// <summary>
    /// Seconds between one-unit drops, and also the drop speed in units per second, so a drop
    /// ends in 0.2 s, within the 0.3 s GameManager waits before its checks.
    /// </summary>
    public const float blockDropTime = 5.0f;
    public const float itemDropSpeed = 5.0f;
    /// <summary>
    /// World y lines: a block at or under gameOverLimit ends the game, one at or under
    /// warningLimit shows the warning. Both lie above the bar.
    /// </summary>
    public const float gameOverLimit = -9.0f;
    public const float warningLimit = -6.0f;
    public const float expandTime = 10.0f;
    public const float penetratingTime = 5.0f;
    /// <summary>
    /// Bar scale added per expand level.
    /// </summary>
    public const float expandSize = 0.5f;

    // Item drop chances of the current stage, set from its file.
    public static float dropItemRateExpand;
    public static float dropItemRatePenetrating;
    public static float dropItemRateSplit;

    /// <summary>
    /// No item uses the laser rate, so it is not kept.
    /// </summary>
    public static void SetStageItemRate(float expand, float penetrating, float split, float laser)
    {
        dropItemRateExpand = expand;
        dropItemRatePenetrating = penetrating;
        dropItemRateSplit = split;
    }
}
