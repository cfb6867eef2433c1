/// <summary>
/// UI message kinds raised by panels.
/// </summary>
public enum UiType
{
    NPC = 0x0501,
}
