/// <summary>
/// The parameters of one skill effect, as the game server sends them.
/// </summary>
public class Eff
{
    public int resID;
    public int skill_type;
    public uint ownerID;
    public uint paramID;
    public int paramX;
    public int paramY;
}
