using System.Collections.Generic;

/// <summary>
/// One layer of map objects, found by their ids.
/// </summary>
public class DisplayLayer
{
    public List<DisplayPixesObject> mObjs = new List<DisplayPixesObject>();

    public DisplayPixesObject find_object(uint id)
    {
        foreach (DisplayPixesObject obj in mObjs)
        {
            DisplayObjectPlayer player = obj as DisplayObjectPlayer;
            if (player != null && player.mParam == id)
            {
                return obj;
            }
        }
        return null;
    }
}
