namespace UI
{
    /// <summary>
    /// The NPC dialog being shown: its markup and the NPC's id; item tips by name.
    /// </summary>
    public class XmlDataParse
    {
        public string mDialogHtml;
        public int mCurNpcID;
        public string mItemTips;

        public void ShowItemTips(string name)
        {
            mItemTips = name;
        }
    }
}
