/// <summary>
/// None, six colored blocks valued 1 to 6, then BlackBlock 99 and Star 100.
/// </summary>
public enum MapObjectType
{
    None = 0,
    BlueBlock,
    GreenBlock,
    YellowBlock,
    OrangeBlock,
    RedBlock,
    PurpleBlock,

    BlackBlock = 99,
    Star = 100
}
