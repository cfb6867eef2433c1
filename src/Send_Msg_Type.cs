/// <summary>
/// Game messages queued for the display layer.
/// </summary>
public enum Send_Msg_Type
{
    MAP_LOAD_OK = 0x0401,
    SKILL_EFFECT = 0x0402,
}
