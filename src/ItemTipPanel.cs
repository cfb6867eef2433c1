using UnityEngine;
using InterMsg;

/// <summary>
/// The item tip panel: shows one item type's name and tip.
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
    public UILabel mLabel;
    public int mTypeID;

    public void Init(InterItem item, int typeId, string text, int pos, uint ownerId)
    {
        mTypeID = typeId;
        gameObject.SetActive(true);
    }
}
