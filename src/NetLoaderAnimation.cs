using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads animations by path ("e/{resID}/{n}", "sw/1/0") and keeps them. An animation is given at
/// once and filled when its data file (assets "af/{texture format}/{path}.txt") has been read;
/// until then it is not loaded.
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
            Global.mGameReceive.GetComponent<GameMsgReceive>().StartCoroutine(Load(anim, path));
        }
        return anim;
    }

    IEnumerator Load(DisplayAnim anim, string path)
    {
        WWW www = new WWW(StaticData.ASSET_PATH + "af" + StaticData.LOAD_AF_PATH + path + ".txt");
        if (!www.isDone)
        {
            yield return www;
        }
        if (www.error != null)
        {
            Debug.Log(path + " get failed");
            yield break;
        }
        anim.SetData(path, www.text);
    }
}
