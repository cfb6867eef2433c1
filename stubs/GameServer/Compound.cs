// Stand-in for the game server: gem stone fusion and equipment compound. It answers in the plain
// data the client parses; a request it refuses gets no answer (logged to stderr). The stand-in
// has no chance: a fusion or compound it takes always succeeds.
using System;
using LitJson;

public partial class GameServer
{
    /// <summary>
    /// DoGemStoneFusion(stone1, stone2, typeId, luckPos): two stones of the tier below (the base
    /// stone 139000 for tier 0) and the charm at luckPos (-1: none) become one gem of typeId.
    /// </summary>
    void OnDoGemStoneFusion(JsonData args)
    {
        int stone1 = (int)args[0], stone2 = (int)args[1], type = (int)args[2], luckPos = (int)args[3];
        int material = type % 10 == 0 ? 139000 : type - 1;
        bool ok = stone1 == stone2 ? BagItem(stone1, material, 2) != null
            : BagItem(stone1, material, 1) != null && BagItem(stone2, material, 1) != null;
        if (!ok || FindDef(type) == null || (luckPos != -1 && !IsCharm(luckPos)))
        {
            Console.Error.WriteLine("game server: refused DoGemStoneFusion" + args.ToJson());
            return;
        }
        JsonData set = NewList(), del = NewList();
        TakeItem(stone1, 1, set, del);
        TakeItem(stone2, 1, set, del);
        if (luckPos != -1)
        {
            TakeItem(luckPos, 1, set, del);
        }
        PutItem(-1, type, set);
        PushItems(set, del);
        JsonData answer = new JsonData();
        answer["type"] = type;
        Push("gemfusion", answer);
    }

    /// <summary>
    /// SuperEquipComposite(pos1..pos4, luckPos, mode): four pieces of one grade (their definitions'
    /// "composite" / 100, as the client groups them) make the first one's "to" item with a chance
    /// of its "rate" percent. Mode 0 previews
    /// "to_rate"; mode 1 puts the new item at pos1 in place of the four, takes the charm at luckPos
    /// (int.MaxValue: none), and answers "to".
    /// </summary>
    void OnSuperEquipComposite(JsonData args)
    {
        int luckPos = (int)args[4], mode = (int)args[5];
        JsonData first = null;
        bool ok = true;
        for (int i = 0; i < 4; i++)
        {
            JsonData item = FindItem((int)args[i]);
            JsonData def = item == null ? null : FindDef((int)item["type"]);
            for (int j = 0; j < i; j++)
            {
                ok &= (int)args[j] != (int)args[i];
            }
            ok &= def != null && def.Keys.Contains("to") && (first == null || (int)def["composite"] / 100 == (int)first["composite"] / 100);
            if (!ok)
            {
                break;
            }
            first = first ?? def;
        }
        if (!ok || (luckPos != int.MaxValue && !IsCharm(luckPos)))
        {
            Console.Error.WriteLine("game server: refused SuperEquipComposite" + args.ToJson());
            return;
        }
        JsonData answer = new JsonData();
        answer["mode"] = mode;
        if (mode == 0)
        {
            answer["msg"] = (int)first["to"] + "_" + (int)first["rate"];
            Push("equipcomposite", answer);
            return;
        }
        JsonData set = NewList(), del = NewList();
        for (int i = 0; i < 4; i++)
        {
            TakeItem((int)args[i], Num(FindItem((int)args[i])), set, del);
        }
        if (luckPos != int.MaxValue)
        {
            TakeItem(luckPos, 1, set, del);
        }
        PutItem((int)args[0], (int)first["to"], set);
        PushItems(set, del);
        answer["msg"] = ((int)first["to"]).ToString();
        Push("equipcomposite", answer);
    }

    /// <summary>A lucky charm (sub type 201) in the bag at pos.</summary>
    bool IsCharm(int pos)
    {
        JsonData item = pos >= 0 && pos < 100 ? FindItem(pos) : null;
        return item != null && item.Keys.Contains("sub") && (int)item["sub"] == 201;
    }
}
