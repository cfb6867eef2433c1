using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// The shop's sell panel: the items set for sale, in a scrolling list, and the sell area they
/// are dropped into. SellItemItArr and SellItemArr are parallel: the item and its object.
/// </summary>
public class SellPanel : MonoBehaviour
{
    public UIMsgReceive uiMsg;
    public List<SellItem> SellItemItArr = new List<SellItem>();
    public List<GameObject> SellItemArr = new List<GameObject>();
    public GameObject SellItemPref;
    public GameObject ItemList;
    // The sell area in this panel's space, as a clip range: centre x, y, width, height.
    public Vector4 SellRect;

    void Awake()
    {
        uiMsg = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    /// <summary>
    /// Puts num of the item into the list as a new entry at its end, then lays the list out in
    /// rows of five, 80 apart. The new entry tells the equipment panel when it starts.
    /// </summary>
    public void CreateItem(InterItem it, int num)
    {
        GameObject obj = Instantiate(SellItemPref) as GameObject;
        obj.name = "SellItem" + it.mPosition;
        obj.transform.parent = ItemList.transform;
        obj.transform.localScale = Vector3.one;
        SellItem item = obj.GetComponent<SellItem>();
        item.It = it;
        item.Num = num;
        item.ZipNum.text = num.ToString();
        SellItemItArr.Add(item);
        SellItemArr.Add(obj);
        for (int i = 0; i < SellItemArr.Count; i++)
        {
            SellItemArr[i].transform.localPosition = new Vector3(i % 5 * 80, -80 * (i / 5), 0);
        }
    }
}
