using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>
    /// The role played: its name, experience, login time and items by position.
    /// </summary>
    public class InterGhost
    {
        public string mName;
        public uint mExperience;
        public uint mExperienceNext;
        public int mLoadtime;
        public Dictionary<int, InterItem> mItems = new Dictionary<int, InterItem>();
    }
}
