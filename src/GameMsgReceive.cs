using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterSource;

/// <summary>
/// Receives the game's messages for the display layer: it ticks the client, plays the skill
/// effects the game server sends, and keeps the pool of effect objects.
/// </summary>
public class GameMsgReceive : MonoBehaviour
{
    private static List<GameObject> mPoor = new List<GameObject>();
    public List<DisplayEffect> mEffects = new List<DisplayEffect>();
    protected Queue queue = new Queue();

    void Awake()
    {
        // A new scene starts with an empty pool: the objects of the last one are gone with it.
        mPoor.Clear();
        InterSourceEvent.SKILLEFFECT += processSkillEffect;
    }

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
        DisplayEffectMapFly fly = obj.GetComponent<DisplayEffectMapFly>();
        fly._MCAirPosition = null;
        fly._MCPosition = null;
        if (!mPoor.Contains(obj))
        {
            mPoor.Add(obj);
        }
    }

    private void processSkillEffect(object obj)
    {
        lock (queue)
        {
            queue.Enqueue(obj);
        }
    }

    void Update()
    {
        if (Global.mInterClient != null)
        {
            Global.mInterClient.Tick();
        }
        List<Msgparam> msgs = new List<Msgparam>();
        lock (queue)
        {
            while (queue.Count > 0)
            {
                msgs.Add((Msgparam)queue.Dequeue());
            }
        }
        // A skill effect is built and started; types the factory does not play give null.
        foreach (Msgparam msg in msgs)
        {
            DisplayEffect effect = DisplayEffectFactory.BuildEffect((Eff)msg.param);
            if (effect != null)
            {
                effect.start();
                mEffects.Add(effect);
            }
        }
        // Each frame every effect is moved on through TheNewUpdate, one step per mNewUpdateGap ms
        // of game time; a completed effect is destroyed.
        int tick = (int)(Time.time * 1000);
        foreach (DisplayEffect effect in mEffects.ToArray())
        {
            effect.TheNewUpdate(tick);
            if (!effect.mPlayFlag)
            {
                mEffects.Remove(effect);
                effect.DestroyTheEnd();
            }
        }
    }
}
