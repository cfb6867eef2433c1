using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment (bag) panel, as far as the shop uses it: how many of each slot are set for sale.
/// </summary>
public class EquipPanel : MonoBehaviour
{
    public Dictionary<int, int> mSellNum = new Dictionary<int, int>();

    public void SellSetObj(int pos, int num)
    {
        mSellNum[pos] = num;
    }

    public void SellRepItem(int pos)
    {
        mSellNum.Remove(pos);
    }
}
