namespace InterMsg
{
    /// <summary>
    /// The map the role is on.
    /// </summary>
    public class InterMap
    {
        public string mName;
        public string mMap_ID;
    }
}
