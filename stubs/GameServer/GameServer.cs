// Stand-in for the game server: holds one role loaded from a JSON file (character, items, item
// definitions, map, NPCs), takes the client's requests and answers them in plain data.
// Each request "Op" is handled by the method On{Op}(JsonData args) of this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

public partial class GameServer
{
    public JsonData mRole;
    public List<string> Requests = new List<string>();
    private List<JsonData> mOut = new List<JsonData>();

    public GameServer(string roleJson)
    {
        mRole = JsonMapper.ToObject(roleJson);
    }

    public static GameServer FromFile(string path)
    {
        return new GameServer(File.ReadAllText(path));
    }

    public void Request(string op, JsonData args)
    {
        Requests.Add(op + args.ToJson());
        MethodInfo handler = GetType().GetMethod("On" + op, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        if (handler == null)
        {
            Console.Error.WriteLine("game server: unknown request " + op);
            return;
        }
        handler.Invoke(this, new object[] { args });
    }

    /// <summary>Queues a message {"op", "data"} for the client.</summary>
    public void Push(string op, JsonData data)
    {
        JsonData msg = new JsonData();
        msg["op"] = op;
        msg["data"] = data;
        lock (mOut)
        {
            mOut.Add(msg);
        }
    }

    /// <summary>The messages sent since the last call.</summary>
    public List<JsonData> Poll()
    {
        lock (mOut)
        {
            List<JsonData> msgs = new List<JsonData>(mOut);
            mOut.Clear();
            return msgs;
        }
    }

    public JsonData FindItem(int pos)
    {
        foreach (JsonData item in mRole["items"])
        {
            if ((int)item["pos"] == pos)
            {
                return item;
            }
        }
        return null;
    }

    public JsonData FindDef(int type)
    {
        foreach (JsonData def in mRole["defs"])
        {
            if ((int)def["type"] == type)
            {
                return def;
            }
        }
        return null;
    }

    /// <summary>Entering the game sends the role with the definitions of the items it holds and
    /// of the stones set in them.</summary>
    void OnEnterGame(JsonData args)
    {
        JsonData role = new JsonData();
        role["character"] = mRole["character"];
        role["items"] = mRole["items"];
        JsonData defs = new JsonData();
        defs.SetJsonType(JsonType.Array);
        List<int> types = new List<int>();
        foreach (JsonData item in mRole["items"])
        {
            List<int> held = new List<int> { (int)item["type"] };
            if (item.Keys.Contains("stones"))
            {
                foreach (JsonData stone in item["stones"])
                {
                    held.Add((int)stone);
                }
            }
            foreach (int type in held)
            {
                JsonData def = FindDef(type);
                if (def != null && !types.Contains(type))
                {
                    types.Add(type);
                    defs.Add(def);
                }
            }
        }
        role["defs"] = defs;
        if (mRole.Keys.Contains("server"))
        {
            role["server"] = mRole["server"];
        }
        Push("role", role);
    }
}
