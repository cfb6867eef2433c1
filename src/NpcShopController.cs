using UnityEngine;
using InterMsg;

/// <summary>
/// The NPC shop: its sell panel and the sell area.
/// </summary>
public class NpcShopController : MonoBehaviour
{
    public SellPanel SellPanelSc;

    public void OtherClick()
    {
    }

    public bool SellPanelCheckPos(float x, float y, InterItem it, object obj, bool isSell)
    {
        return false;
    }
}
