// Stand-in for the game server (continued): talking — the icon claims (gift "jfdh", offline
// experience "lxgj"), the NPCs' dialogs and rebirth, the offline experience push.
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    // Dialogs given for NPCs by id; they come before the dialog in the role's "npcs". An NPC here
    // need not be on the role's map.
    public Dictionary<int, string> mDialogs = new Dictionary<int, string>();

    /// <summary>The role's offline experience string, sent as the server does when the role is back.</summary>
    public void PushOffline()
    {
        if (mRole.Keys.Contains("offline"))
        {
            Push("offline", mRole["offline"]);
        }
    }

    /// <summary>IconTalk(name, npc, param): "jfdh" claims the gift param, "lxgj" the offline experience ("1" normal, "2" double).</summary>
    void OnIconTalk(JsonData args)
    {
        string name = (string)args[0];
        string param = (string)args[2];
        if (name == "jfdh")
        {
            ClaimGift(param);
        }
        else if (name == "lxgj")
        {
            ClaimOffline(param == "2" ? 1 : 0);
        }
        else
        {
            Console.Error.WriteLine("game server: unknown icon talk " + name);
        }
    }

    /// <summary>A gift of the role's "gifts" ({id, type, num}) goes once into the first free bag cell.</summary>
    void ClaimGift(string id)
    {
        JsonData answer = new JsonData();
        answer["id"] = id;
        JsonData gift = null;
        foreach (JsonData g in List("gifts"))
        {
            if ((string)g["id"] == id)
            {
                gift = g;
            }
        }
        if (gift == null)
        {
            answer["text"] = "没有这个礼包";
        }
        else if (gift.Keys.Contains("claimed"))
        {
            answer["text"] = "已领取";
        }
        else
        {
            int pos = 0;
            while (FindItem(pos) != null)
            {
                pos++;
            }
            JsonData item = new JsonData();
            item["pos"] = pos;
            item["type"] = gift["type"];
            item["num"] = gift["num"];
            mRole["items"].Add(item);
            gift["claimed"] = true;
            answer["item"] = item;
            answer["text"] = "领取成功";
        }
        Push("gift", answer);
    }

    /// <summary>
    /// The offline string "OFF#DEAD;NOW#MAX;EXP,COST,NEXT,NEXTMAX,UPS#EXP2,…" was reckoned by the
    /// server: a claim leaves the character at NEXT of NEXTMAX of the column claimed, once.
    /// </summary>
    void ClaimOffline(int column)
    {
        if (!mRole.Keys.Contains("offline"))
        {
            Console.Error.WriteLine("game server: no offline experience to claim");
            return;
        }
        string[] parts = ((string)mRole["offline"]).Split('?')[0].Split(';')[2].Split('#')[column].Split(',');
        JsonData c = mRole["character"];
        c["exp"] = int.Parse(parts[2]);
        c["expNext"] = int.Parse(parts[3]);
        ((IDictionary)mRole).Remove("offline");
        JsonData answer = new JsonData();
        answer["exp"] = c["exp"];
        answer["expNext"] = c["expNext"];
        Push("exp", answer);
    }

    /// <summary>NpcTalk(npc, param): "" (a click on the NPC) answers its dialog, "reborn" the rebirth.</summary>
    void OnNpcTalk(JsonData args)
    {
        int id = (int)args[0];
        string param = (string)args[1];
        JsonData answer = new JsonData();
        answer["id"] = id;
        if (param == "reborn")
        {
            // The rebirth succeeds.
            Push("reborn", answer);
            return;
        }
        string dialog = null;
        if (!mDialogs.TryGetValue(id, out dialog))
        {
            foreach (JsonData npc in List("npcs"))
            {
                if ((int)npc["id"] == id && npc.Keys.Contains("dialog"))
                {
                    dialog = (string)npc["dialog"];
                }
            }
        }
        if (dialog == null)
        {
            Console.Error.WriteLine("game server: npc " + id + " has nothing to say");
            return;
        }
        answer["dialog"] = dialog;
        Push("npc", answer);
    }
}
