namespace InterSource
{
    /// <summary>
    /// A message between the game and the UI: its type, its data and, for some types, a direction.
    /// </summary>
    public class Msgparam
    {
        public int msgType;
        public object param;
        public int msgDirection;
    }
}
