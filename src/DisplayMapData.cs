/// <summary>
/// A loaded map's logic size in tiles.
/// </summary>
public class DisplayMapData
{
    public int mLogicWidth;
    public int mLogicHeight;
}
