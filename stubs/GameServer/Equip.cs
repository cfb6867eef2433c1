// Stand-in for the game server's equipment upgrades: the wash, pray and confirm of a worn item
// (EquipPrayerUpgrade) and the gem sockets (DoGemStoneInlay, netReqDestroyStone).
using System;
using LitJson;

public partial class GameServer
{
    // Per attribute 0..10 (the polishing panel's order): its name, the wash cap and the wash and
    // pray cap together.
    static readonly string[] WashAttrNames = { "最小物理攻击", "最大物理攻击", "最小魔法攻击", "最大魔法攻击", "最小道术攻击", "最大道术攻击", "最小物理防御", "最大物理防御", "最小魔法防御", "最大魔法防御", "血量" };
    static readonly int[] WashMax = { 300, 500, 300, 500, 300, 500, 100, 200, 100, 200, 1000 };
    static readonly int[] WashPrayMax = { 600, 1000, 600, 1000, 600, 1000, 200, 400, 200, 400, 2000 };

    // Fixed seed: the same requests roll the same results on every run.
    private Random mWashRandom = new Random(1);

    /// <summary>
    /// args: item position, mode. 0 washes: a new attribute and a gain up to its wash cap. 1 prays:
    /// adds to the washed gain up to the attribute's total cap. 2 confirms the gain as it stands.
    /// The item goes back changed, then "prayerUpgrade" {res 0, attr, add}; an empty position, or
    /// a pray or confirm with nothing washed, answers {res 1} and changes nothing.
    /// </summary>
    void OnEquipPrayerUpgrade(JsonData args)
    {
        int mode = (int)args[1];
        JsonData item = FindItem((int)args[0]);
        JsonData answer = new JsonData();
        if (item == null || (mode != 0 && EquipInt(item, "washAdd") <= 0))
        {
            answer["res"] = 1;
            Push("prayerUpgrade", answer);
            return;
        }
        int flag = EquipInt(item, "washFlag");
        int add = EquipInt(item, "washAdd");
        if (mode == 0)
        {
            flag = mWashRandom.Next(WashMax.Length);
            add = 1 + mWashRandom.Next(WashMax[flag]);
        }
        else if (mode == 1)
        {
            add = Math.Min(WashPrayMax[flag], add + 1 + mWashRandom.Next(WashPrayMax[flag] - WashMax[flag]));
        }
        item["washFlag"] = flag;
        item["washAdd"] = add;
        JsonData set = NewList();
        set.Add(item);
        PushItems(set, NewList());
        answer["res"] = 0;
        answer["attr"] = WashAttrNames[flag];
        answer["add"] = add;
        Push("prayerUpgrade", answer);
    }

    /// <summary>
    /// args: the bag positions for sockets 1-4 (-1 leaves a socket as it is), then the worn
    /// item's position. Each gem goes into its socket and one is taken from the bag.
    /// </summary>
    void OnDoGemStoneInlay(JsonData args)
    {
        JsonData equip = FindItem((int)args[4]);
        if (equip == null)
        {
            return;
        }
        JsonData set = NewList();
        JsonData del = NewList();
        for (int i = 0; i < 4; i++)
        {
            JsonData gem = (int)args[i] >= 0 ? FindItem((int)args[i]) : null;
            if (gem != null)
            {
                EquipStones(equip)[i] = (int)gem["type"];
                TakeItem((int)args[i], 1, set, del);
            }
        }
        set.Add(equip);
        PushItems(set, del);
    }

    /// <summary>args: the worn item's position, the socket as 3200, 3300, 3400 or 3500. The
    /// socket's stone is destroyed.</summary>
    void OnnetReqDestroyStone(JsonData args)
    {
        JsonData equip = FindItem((int)args[0]);
        int socket = ((int)args[1] - 3200) / 100;
        if (equip == null || socket < 0 || socket > 3)
        {
            return;
        }
        EquipStones(equip)[socket] = 0;
        JsonData set = NewList();
        set.Add(equip);
        PushItems(set, NewList());
    }

    static int EquipInt(JsonData item, string key)
    {
        return item.Keys.Contains(key) ? (int)item[key] : 0;
    }

    static JsonData EquipStones(JsonData item)
    {
        if (!item.Keys.Contains("stones"))
        {
            item["stones"] = JsonMapper.ToObject("[0, 0, 0, 0]");
        }
        return item["stones"];
    }
}
