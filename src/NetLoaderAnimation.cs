using System.Collections.Generic;

/// <summary>
/// Loads animations by path ("e/{resID}/{n}", "sw/1/0") and keeps them.
/// </summary>
public class NetLoaderAnimation
{
    private Dictionary<string, DisplayAnim> mAnims = new Dictionary<string, DisplayAnim>();

    public DisplayAnim LoadAnim(string path, bool global)
    {
        DisplayAnim anim;
        if (!mAnims.TryGetValue(path, out anim))
        {
            anim = new DisplayAnim();
            mAnims[path] = anim;
        }
        return anim;
    }
}
