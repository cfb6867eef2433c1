using UnityEngine;
using InterMsg;

/// <summary>
/// The NPC shop: its sell panel, the sell area and the count panel a sale opens.
/// </summary>
public class NpcShopController : MonoBehaviour
{
    public SellPanel SellPanelSc;
    public SellNumPanel SellNumPanelSc;

    /// <summary>
    /// A press elsewhere in the shop closes the count panel.
    /// </summary>
    public void OtherClick()
    {
        if (SellNumPanelSc != null)
        {
            SellNumPanelSc.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Whether a point of the sell panel's space lies inside its sell area (SellRect: centre x, y,
    /// width, height). Only the point decides.
    /// </summary>
    public bool SellPanelCheckPos(float x, float y, InterItem it, object obj, bool isSell)
    {
        Vector4 rect = SellPanelSc.SellRect;
        return x >= rect.x - rect.z / 2 && x <= rect.x + rect.z / 2 && y >= rect.y - rect.w / 2 && y <= rect.y + rect.w / 2;
    }
}
