/// <summary>
/// Saved as its number in the stage JSON, so existing values must not change.
/// </summary>
public enum StageStateType
{
    Lock,
    Open
}
