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
    public GameObject LoginPanel;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            case MessageTypes.LOGIN_SUCCESS:
                LoginPanel.SetActive(false);
                break;
            case MessageTypes.PANDEL_CLEAR:
                JiaZai.SetActive(false);
                break;
            case MessageTypes.LOGIN_SHOW:
                LoginPanel.SetActive(true);
                break;
            case MessageTypes.LOGIN_FAILED:
                JiaZai.SetActive(false);
                LoginPanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    void IsBackToLogin(bool valid)
    {
        if (!valid)
        {
            LoginPanel.SetActive(true);
        }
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
