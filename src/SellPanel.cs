using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// The shop's sell panel: the items set for sale.
/// </summary>
public class SellPanel : MonoBehaviour
{
    public UIMsgReceive uiMsg;
    public List<SellItem> SellItemItArr = new List<SellItem>();
    public List<GameObject> SellItemArr = new List<GameObject>();

    public void CreateItem(InterItem it, int num)
    {
    }
}
