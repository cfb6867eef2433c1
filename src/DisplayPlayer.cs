using System.Collections.Generic;

/// <summary>
/// A character's body: direction, action and its dress animations by part and action.
/// </summary>
public class DisplayPlayer
{
    public int mCurrentDir;
    public int Direction;
    public int Action;
    public int mCurrentAction;
    public List<DisplayAnim[]> mDressCache = new List<DisplayAnim[]>();
}
