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
    public GameObject loginPanel;
    public GameObject LeftMenuTop;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            // The map ground: the login screen and the loading screen close once the map is drawn,
            // the top-left menu opens on first entering, a map change ends with DisplayMap, and a
            // clock error returns to the login screen.
            case (int)UI_Msg_Type.ShowLoginUI:
                loginPanel.SetActive((bool)msg.param);
                break;
            case (int)UI_Msg_Type.ControlLoadGif:
                loadingPanel.SetActive((bool)msg.param);
                break;
            case (int)UI_Msg_Type.LeftMenuTopActive:
                LeftMenuTop.SetActive(true);
                DisplayMap.mIsFirstInGame = false;
                break;
            case (int)UI_Msg_Type.DisplayMap:
                loadingPanel.SetActive(false);
                break;
            case (int)UI_Msg_Type.ErrorMessage:
                IsBackToLogin(false);
                break;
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
