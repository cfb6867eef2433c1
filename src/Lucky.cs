using UnityEngine;

/// <summary>
/// A lucky charm cell of the gem fusion panel.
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

    public void Init(GemCompound target, int pos)
    {
        mTarget = target;
        this.pos = pos;
    }
}
