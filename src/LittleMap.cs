using UnityEngine;

/// <summary>
/// The small map panel: the map's name and the leave button.
/// </summary>
public class LittleMap : MonoBehaviour
{
    public static int OffDeadTime;
    public int mGetSiHuo;
    public UILabel Label_MapName;
    public GameObject mLeaveButton;
}
