/*
 * Holds the name and number labels of a sell panel.
 */
using UnityEngine;

public class SellNumPanel : MonoBehaviour {
    public UILabel Label_Name;
    public UILabel Label_Num;
}
