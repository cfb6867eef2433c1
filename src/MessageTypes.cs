namespace InterSource
{
    /// <summary>
    /// Messages to the UI: the login flow's, which Recieve sends, and the game server's answers for
    /// the polishing and gem inlay panels, which InterClient sends.
    /// </summary>
    public class MessageTypes
    {
        public const int LOGIN_SUCCESS = 0x0101;
        public const int LOGIN_FAILED = 0x0102;
        public const int LOGIN_SHOW = 0x0103;
        public const int PANDEL_CLEAR = 0x0104;
        public const int EQUIP_WASH_RESULT = 0x0901;
        public const int EQUIP_POLISHED_RESULT = 0x0902;
    }
}
