namespace InterMsg
{
    /// <summary>
    /// An item the role holds. Negative positions are worn slots, 0..99 the bag.
    /// </summary>
    public class InterItem
    {
        public int mPosition;
        public int mTypeID;
        public int mZipNum;
        public int mSubType;
        public int mWashPrayAdd;
        public int mWashPrayflags;
        public int mStone1;
        public int mStone2;
        public int mStone3;
        public int mStone4;
    }
}
