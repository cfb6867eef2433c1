/// <summary>
/// Game-to-UI messages raised by the display layer.
/// </summary>
public class MessageType
{
    public const int UI_MESSAGE_MESSAGETOUI = 0x0201;
}
