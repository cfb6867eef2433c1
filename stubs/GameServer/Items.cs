// Stand-in for the game server: item definitions on request, and the changes of the role's items
// that its answers send ("items": "set" the items put at their positions, "del" the emptied ones).
using System;
using System.Collections;
using LitJson;

public partial class GameServer
{
    /// <summary>GetItemDesp(typeId, from): the definition, when the server knows the type.</summary>
    void OnGetItemDesp(JsonData args)
    {
        JsonData def = FindDef((int)args[0]);
        if (def == null)
        {
            Console.Error.WriteLine("game server: no definition of " + (int)args[0]);
            return;
        }
        Push("itemdesp", def);
    }

    static JsonData NewList()
    {
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        return list;
    }

    static int Num(JsonData item)
    {
        return item.Keys.Contains("num") ? (int)item["num"] : 1;
    }

    /// <summary>The item at a bag position when it holds at least count of the type; else null.</summary>
    JsonData BagItem(int pos, int type, int count)
    {
        JsonData item = pos >= 0 && pos < 100 ? FindItem(pos) : null;
        return item != null && (int)item["type"] == type && Num(item) >= count ? item : null;
    }

    /// <summary>Takes count from the stack at pos, the whole item when none is left.</summary>
    void TakeItem(int pos, int count, JsonData set, JsonData del)
    {
        JsonData item = FindItem(pos);
        if (Num(item) > count)
        {
            item["num"] = Num(item) - count;
            set.Add(item);
            return;
        }
        ((IList)mRole["items"]).Remove(item);
        del.Add(pos);
    }

    /// <summary>Puts one of the type at pos, or when pos is -1 onto its bag stack or the first free bag cell.</summary>
    void PutItem(int pos, int type, JsonData set)
    {
        for (int i = 0; pos < 0 && i < 100; i++)
        {
            JsonData held = FindItem(i);
            if (held != null && (int)held["type"] == type)
            {
                held["num"] = Num(held) + 1;
                set.Add(held);
                return;
            }
        }
        for (int i = 0; pos < 0 && i < 100; i++)
        {
            if (FindItem(i) == null)
            {
                pos = i;
            }
        }
        JsonData item = new JsonData();
        item["pos"] = pos;
        item["type"] = type;
        item["num"] = 1;
        mRole["items"].Add(item);
        set.Add(item);
    }

    void PushItems(JsonData set, JsonData del)
    {
        JsonData data = new JsonData();
        data["set"] = set;
        data["del"] = del;
        Push("items", data);
    }
}
