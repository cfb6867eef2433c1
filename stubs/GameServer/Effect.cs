// Stand-in for the game server (continued): the skill effects and state changes of the players of
// its role, sent when the host asks.
using LitJson;

public partial class GameServer
{
    public void SendEffect(int skill, int owner, int paramId, int x, int y)
    {
        JsonData data = new JsonData();
        data["skill"] = skill;
        data["owner"] = owner;
        data["param"] = paramId;
        data["x"] = x;
        data["y"] = y;
        Push("effect", data);
    }

    public void SendState(int id, int state)
    {
        JsonData data = new JsonData();
        data["id"] = id;
        data["state"] = state;
        Push("state", data);
    }
}
