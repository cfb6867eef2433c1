using UnityEngine;
using InterSource;
using UI;

/// <summary>
/// Receives the UI messages (uiToui) and hands them to the panels.
/// </summary>
public class UIMsgReceive : MonoBehaviour
{
    public GameObject JiaZai;
    public ItemTipPanel itemTipPanel;
    public GameObject smelterTipsPanel;
    public XmlDataParse _xmlDataParse = new XmlDataParse();
    public GameObject loadingPanel;
    public LittleMap littleMap;
    public EquipPanel EquipPanelObj;
    public GameObject AlertPanel;
    public UILabel AlertLabel;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            default:
                break;
        }
    }

    void IsBackToLogin(bool valid)
    {
    }

    public void ShowAlert(string text)
    {
        Debug.Log("Alert: " + text);
        if (AlertLabel != null)
        {
            AlertLabel.text = text;
        }
        if (AlertPanel != null)
        {
            AlertPanel.SetActive(true);
        }
    }
}
