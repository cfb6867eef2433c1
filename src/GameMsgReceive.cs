using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the game's messages for the display layer and keeps the pool of effect objects.
/// </summary>
public class GameMsgReceive : MonoBehaviour
{
    private static List<GameObject> mPoor = new List<GameObject>();

    public static GameObject AttackEffectGetPoor()
    {
        GameObject obj;
        if (mPoor.Count > 0)
        {
            obj = mPoor[mPoor.Count - 1];
            mPoor.RemoveAt(mPoor.Count - 1);
        }
        else
        {
            obj = new GameObject("AttackEffect");
            obj.AddComponent<tk2dSprite>();
            obj.AddComponent<DisplayEffectMapFly>();
        }
        obj.SetActive(true);
        return obj;
    }

    public static void AttackEffetAddPoor(GameObject obj)
    {
        obj.SetActive(false);
        if (!mPoor.Contains(obj))
        {
            mPoor.Add(obj);
        }
    }

    void Update()
    {
        if (Global.mInterClient != null)
        {
            Global.mInterClient.Tick();
        }
    }
}
