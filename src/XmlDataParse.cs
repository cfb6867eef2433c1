using InterMsg;

namespace UI
{
    /// <summary>
    /// The NPC dialog being shown: its markup and the NPC's id; item tips by name.
    /// </summary>
    public class XmlDataParse
    {
        public string mDialogHtml;
        public int mCurNpcID;

        /// <summary>
        /// Shows the item tip panel for the item type of that name.
        /// </summary>
        public void ShowItemTips(string name)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
                {
                    if (def.mName == name)
                    {
                        Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, def.mTypeID, string.Empty, 0, 0);
                        return;
                    }
                }
            }
        }
    }
}
