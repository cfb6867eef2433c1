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
    public EquipPolished equipPolishedPanel;
    public GemStoneInlay gemStoneInlayPanel;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            case (int)UiType.NPC:
            case 4872:
                ShowAlert((string)msg.param);
                break;
            case MessageTypes.EQUIP_WASH_RESULT:
                if (IsOpen(equipPolishedPanel))
                {
                    equipPolishedPanel.WashResule(msg.param);
                }
                break;
            case MessageTypes.EQUIP_POLISHED_RESULT:
                if (IsOpen(equipPolishedPanel))
                {
                    equipPolishedPanel.PolishedResult(msg.param);
                }
                break;
            case ItemMsgTypes.ITEMS_CHANGED:
                if (IsOpen(gemStoneInlayPanel))
                {
                    gemStoneInlayPanel.RefreshItem();
                }
                break;
            case 288:
                // A worn item's icon: each open panel that lists worn items takes it.
                if (IsOpen(equipPolishedPanel))
                {
                    equipPolishedPanel.Update_RoleIcon((string)msg.param);
                }
                if (IsOpen(gemStoneInlayPanel))
                {
                    gemStoneInlayPanel.Update_RoleIcon((string)msg.param);
                }
                break;
            case 1030:
                if (IsOpen(gemStoneInlayPanel))
                {
                    gemStoneInlayPanel.Update_GemIcon((string)msg.param);
                }
                break;
            case 1044:
                if (IsOpen(gemStoneInlayPanel))
                {
                    gemStoneInlayPanel.Update_InlayGem((string)msg.param);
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
