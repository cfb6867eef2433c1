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
    public GemCompound gemCompoundPanel;
    public ZBHC zbhcPanel;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            case 288:
                if (IsOpen(zbhcPanel))
                {
                    zbhcPanel.Update_Icon((string)msg.param);
                }
                break;
            case 1042:
                if (IsOpen(gemCompoundPanel))
                {
                    gemCompoundPanel.Update_GemIcon((string)msg.param);
                }
                break;
            case 1043:
                if (IsOpen(gemCompoundPanel))
                {
                    gemCompoundPanel.Update_SingleGemIcon((string)msg.param);
                }
                break;
            case ItemMsgTypes.ITEMS_CHANGED:
                if (IsOpen(gemCompoundPanel))
                {
                    gemCompoundPanel.RefreshItem();
                }
                break;
            case ItemMsgTypes.GEM_FUSION:
                if (IsOpen(gemCompoundPanel))
                {
                    gemCompoundPanel.CompoundSucefful(msg.param);
                }
                break;
            case ItemMsgTypes.EQUIP_COMPOSITE_PREVIEW:
                if (IsOpen(zbhcPanel))
                {
                    zbhcPanel.GetDate((string)msg.param);
                }
                break;
            case ItemMsgTypes.EQUIP_COMPOSITE_RESULT:
                if (IsOpen(zbhcPanel))
                {
                    zbhcPanel.HC_Result((string)msg.param);
                }
                break;
            case ItemMsgTypes.EQUIP_COMPOSITE_SUCCESS:
                if (IsOpen(zbhcPanel))
                {
                    zbhcPanel.HC_Success((string)msg.param);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>Whether a panel is there and shown, so that it may take a message.</summary>
    bool IsOpen(MonoBehaviour panel)
    {
        return panel != null && panel.gameObject.activeSelf;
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
