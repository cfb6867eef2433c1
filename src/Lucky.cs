using UnityEngine;

/// <summary>
/// A lucky charm cell of the gem fusion panel. pos, id and luck are the bag charm it shows; its
/// tap (bm sends Lucky_Click to this object) asks the panel to show the charm of its slot.
/// </summary>
public class Lucky : MonoBehaviour
{
    public UIButtonMessage bm;
    public UIDragPanelContents dpc;
    public UITexture texture;
    public int id;
    public int pos;
    public int luck;
    private GemCompound mTarget;
    private int mIndex;

    public void Init(GemCompound target, int index)
    {
        mTarget = target;
        mIndex = index;
    }

    void Lucky_Click()
    {
        mTarget.ShowLuck(mIndex);
    }
}
