using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using InterSource;

/// <summary>
/// Resource files by relative url: from the cache, or downloaded once from the resource server.
/// A finished download is cached and announced to the UI as msgType = type, param = url.
/// </summary>
public class NetLoad
{
    private List<string> mLoading = new List<string>();

    public byte[] LoadData(string url, int type)
    {
        string path = Global.APP_Path + "/cache/" + url;
        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        if (!mLoading.Contains(url))
        {
            mLoading.Add(url);
            Global.mUIReceive.GetComponent<UIMsgReceive>().StartCoroutine(Download(url, type, path));
        }
        return null;
    }

    IEnumerator Download(string url, int type, string path)
    {
        WWW www = new WWW(StaticData.MAINURL + url);
        yield return www;
        mLoading.Remove(url);
        if (www.error != null)
        {
            Debug.Log("netload failed: " + url + " " + www.error);
            yield break;
        }
        Global.WriteBytes(path, www.bytes);
        Msgparam msg = new Msgparam();
        msg.msgType = type;
        msg.param = url;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
}
