using System.Collections.Generic;

/// <summary>
/// A character's body: direction, action and its dress animations by part (0 the clothing) and
/// action (0 standing to 12).
/// </summary>
public class DisplayPlayer
{
    public const int ACTION_COUNT = 13;
    public int mCurrentDir;
    public int Direction;
    public int Action;
    public int mCurrentAction;
    public List<DisplayAnim[]> mDressCache = new List<DisplayAnim[]>();
}
