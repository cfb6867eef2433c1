/// <summary>
/// UI messages sent by the map ground.
/// </summary>
public enum UI_Msg_Type
{
    ErrorMessage = 0x0301,
    DisplayMap,
    ShowLoginUI,
    ControlLoadGif,
    LeftMenuTopActive,
}
