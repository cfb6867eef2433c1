/// <summary>
/// Sizes of the map's logic tiles and the display scales.
/// </summary>
public class MapParam
{
    public static int mBlockWidth = 48;
    public static int mBlockHeight = 32;
    public static float SkillScale = 1.0f;
    public static float mScale_Size = 1.0f;
}
