using UnityEngine;
using InterMsg;

/// <summary>
/// The item tip panel: shows one item type's tip. A definition not held yet is asked for, and
/// UIMsgReceive shows it again when it arrives.
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
    public UILabel mLabel;
    public int mTypeID;

    public void Init(InterItem item, int typeId, string text, int pos, uint ownerId)
    {
        mTypeID = typeId;
        gameObject.SetActive(true);
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(typeId))
            {
                mLabel.text = string.Empty;
                Global.mInterClient.GetItemDesp(typeId);
                return;
            }
            mLabel.text = TipStringHander(Global.mInterClient.ItemTip(item, Global.mInterClient.mItemDesp2[typeId], null, null, false, false, false, 0, pos, 0));
        }
    }

    // The tip markup into label codes, as GemCompound.TipStringHander does.
    private string TipStringHander(string desp)
    {
        desp = desp.Replace("<br>", "\n");
        desp = desp.Replace("<font color='#", "[");
        desp = desp.Replace("'>", "]");
        desp = desp.Replace("</font>", string.Empty);
        foreach (string colorCode in coordinate.I_Color.Keys)
        {
            desp = desp.Replace(colorCode, coordinate.I_Color[colorCode]);
        }
        return desp;
    }
}
