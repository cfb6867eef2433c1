/// <summary>
/// UI message kinds raised by panels.
/// </summary>
public enum UiType
{
    NPC = 0x0501,
    // From the game server's answers (InterClient): an NPC's dialog (param = XmlDataParse), the
    // offline experience (param = its string), a rebirth done.
    NPC_DIALOG = 0x0511,
    OFFLINE = 0x0512,
    REBORN_SUCCESS = 0x0513,
}
