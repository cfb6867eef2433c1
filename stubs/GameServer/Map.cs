// Stand-in for the game server (continued): the map the role is on, with the players and NPCs in it.
using LitJson;

public partial class GameServer
{
    /// <summary>Entering the map sends it with the main player, the other players and the NPCs.</summary>
    void OnEnterMap(JsonData args)
    {
        JsonData data = new JsonData();
        data["map"] = mRole["map"];
        data["me"] = mRole["character"];
        data["players"] = List("players");
        data["npcs"] = List("npcs");
        Push("map", data);
    }

    JsonData List(string key)
    {
        if (mRole.Keys.Contains(key))
        {
            return mRole[key];
        }
        JsonData empty = new JsonData();
        empty.SetJsonType(JsonType.Array);
        return empty;
    }
}
