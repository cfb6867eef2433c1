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
    // The open panels that take answers and icons (null while closed).
    public EquipPolished mEquipPolished;
    public GemStoneInlay mGemStoneInlay;

    void uiToui(Msgparam msg)
    {
        switch (msg.msgType)
        {
            case (int)UiType.NPC:
            case 4872:
                ShowAlert((string)msg.param);
                break;
            case MessageTypes.EQUIP_WASH_RESULT:
                if (mEquipPolished != null)
                {
                    mEquipPolished.WashResule(msg.param);
                }
                break;
            case MessageTypes.EQUIP_POLISHED_RESULT:
                if (mEquipPolished != null)
                {
                    mEquipPolished.PolishedResult(msg.param);
                }
                break;
            case MessageTypes.GEM_STONES_CHANGED:
                if (mGemStoneInlay != null)
                {
                    mGemStoneInlay.RefreshItem();
                }
                break;
            case 288:
                // A worn item's icon: each open panel that lists worn items takes it.
                if (mEquipPolished != null)
                {
                    mEquipPolished.Update_RoleIcon((string)msg.param);
                }
                if (mGemStoneInlay != null)
                {
                    mGemStoneInlay.Update_RoleIcon((string)msg.param);
                }
                break;
            case 1030:
                if (mGemStoneInlay != null)
                {
                    mGemStoneInlay.Update_GemIcon((string)msg.param);
                }
                break;
            case 1044:
                if (mGemStoneInlay != null)
                {
                    mGemStoneInlay.Update_InlayGem((string)msg.param);
                }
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
