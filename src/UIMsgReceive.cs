/*
 * Takes Msgparam messages that arrive by name through SendMessage("uiToui", msg) and passes them
 * on to the login, loading and alert objects and to the item and equipment panels. Each case casts
 * msg.param to the type its sender put there (string, bool or XmlDataParse), so a sender using
 * another type makes the cast throw. Panel messages reach a panel only when it exists and is
 * active, and messages for a closed panel are dropped. The offline, rebirth and rebirth-success
 * panels are made from prefabs when their open message arrives and destroyed when their close
 * message arrives. Their fields hold the live instance, or null once it is closed.
 */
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
    /// <summary>
    /// One instance is reused for every NPC dialog, and each NPC_DIALOG message overwrites its
    /// dialog html and npc id.
    /// </summary>
    public XmlDataParse _xmlDataParse = new XmlDataParse();
    public GameObject loadingPanel;
    public LittleMap littleMap;
    public EquipPanel EquipPanelObj;
    public GameObject AlertPanel;
    public UILabel AlertLabel;
    public GameObject LoginPanel;
    // The prefabs of the panels opened here, and the open ones.
    public GameObject OfflinePrefab;
    public GameObject ZhuanshengPrefab;
    public GameObject ZhuanshengSucessPrefab;
    private GameObject mOffline;
    private GameObject mZhuansheng;
    private GameObject mZhuanshengSucess;
    public GemCompound gemCompoundPanel;
    public ZBHC zbhcPanel;
    public EquipPolished equipPolishedPanel;
    public GemStoneInlay gemStoneInlayPanel;
    public GameObject LeftMenuTop;

    /// <summary>
    /// Unity calls this by name through SendMessage, so no code calls it directly. A msgType with
    /// no case falls to default and is ignored, and a param of the wrong type throws
    /// InvalidCastException.
    /// </summary>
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
            // A failure hides JiaZai, as PANDEL_CLEAR does, and also shows the login panel again,
            // as LOGIN_SHOW does.
            case MessageTypes.LOGIN_FAILED:
                JiaZai.SetActive(false);
                LoginPanel.SetActive(true);
                break;
            // Both message types share this branch, so each must carry a string param.
            case (int)UiType.NPC:
            case 4872:
                // A message for the player (param = its text).
                ShowAlert((string)msg.param);
                break;
            case (int)UiType.OFFLINE:
                // OpenPanel destroys any offline panel already open, so repeated messages leave
                // one instance; littleMap is set before Init runs with the string param.
                mOffline = OpenPanel(mOffline, OfflinePrefab);
                Offline offline = mOffline.GetComponent<Offline>();
                offline.mlittleMap = littleMap;
                offline.Init((string)msg.param);
                break;
            case 15105:
                // The offline experience has expired.
                mOffline = ClosePanel(mOffline);
                break;
            case (int)UiType.NPC_DIALOG:
                // The dialog's fields are copied into this receiver's own _xmlDataParse, and that
                // instance, not the sent one, is handed to the new rebirth panel.
                XmlDataParse dialog = (XmlDataParse)msg.param;
                _xmlDataParse.mDialogHtml = dialog.mDialogHtml;
                _xmlDataParse.mCurNpcID = dialog.mCurNpcID;
                mZhuansheng = OpenPanel(mZhuansheng, ZhuanshengPrefab);
                mZhuansheng.GetComponent<Zhuanshengshizhe>().setMessage(_xmlDataParse);
                break;
            case 15872:
                // The texture update is skipped when no rebirth panel is open, because mZhuansheng
                // is null after ClosePanel.
                if (mZhuansheng != null)
                {
                    mZhuansheng.GetComponent<Zhuanshengshizhe>().SetItemTexture((string)msg.param);
                }
                break;
            case 0x1701:
                mZhuansheng = ClosePanel(mZhuansheng);
                break;
            case (int)UiType.REBORN_SUCCESS:
                mZhuanshengSucess = OpenPanel(mZhuanshengSucess, ZhuanshengSucessPrefab);
                break;
            case 0x0004:
                // Sent by the rebirth success panel as it starts: the rebirth panel behind it closes.
                mZhuansheng = ClosePanel(mZhuansheng);
                break;
            case 0x1312:
                mZhuanshengSucess = ClosePanel(mZhuanshengSucess);
                break;
            case ItemMsgTypes.ITEM_DESP:
                // The tip is rebuilt only if it is still open and still showing the type that
                // arrived; a tip that has since moved to another type ignores the answer. Init
                // gets a null item and position 0 here.
                if (itemTipPanel != null && itemTipPanel.gameObject.activeSelf && itemTipPanel.mTypeID == (int)msg.param)
                {
                    itemTipPanel.Init(null, itemTipPanel.mTypeID, string.Empty, 0, 0);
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
                // Only the gem fusion and gem inlay panels rebuild their item lists on this
                // message; other open panels do not react to it.
                if (IsOpen(gemCompoundPanel))
                {
                    gemCompoundPanel.RefreshItem();
                }
                if (IsOpen(gemStoneInlayPanel))
                {
                    gemStoneInlayPanel.RefreshItem();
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
            // The map ground: the login screen and the loading screen close once the map is drawn,
            // the top-left menu opens on first entering, a map change ends with DisplayMap, and a
            // clock error returns to the login screen.
            case (int)UI_Msg_Type.ShowLoginUI:
                // The param is a bool: true shows the login panel and false hides it.
                LoginPanel.SetActive((bool)msg.param);
                break;
            case (int)UI_Msg_Type.ControlLoadGif:
                loadingPanel.SetActive((bool)msg.param);
                break;
            case (int)UI_Msg_Type.LeftMenuTopActive:
                LeftMenuTop.SetActive(true);
                // Clearing this flag marks the first entry as done for DisplayMap.
                DisplayMap.mIsFirstInGame = false;
                break;
            case (int)UI_Msg_Type.DisplayMap:
                loadingPanel.SetActive(false);
                break;
            case (int)UI_Msg_Type.ErrorMessage:
                // Passing false means this always shows the login panel; the message's param is
                // not read.
                IsBackToLogin(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A new panel from the prefab in place of the open one.
    /// </summary>
    private GameObject OpenPanel(GameObject panel, GameObject prefab)
    {
        // The old instance is destroyed before the new one is made, so callers must store the
        // returned object, since the field they passed in still points to the destroyed one.
        ClosePanel(panel);
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.transform.parent = transform;
        // Setting the parent keeps the world scale, so the local scale is reset to one to make the
        // panel take the receiver's UI scale.
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    private GameObject ClosePanel(GameObject panel)
    {
        if (panel != null)
        {
            Destroy(panel);
        }
        // It always returns null, so a caller can write field = ClosePanel(field) to destroy and
        // clear in one step; Unity applies Destroy at the end of the frame.
        return null;
    }

    /// <summary>
    /// Whether a panel is there and shown, so that it may take a message.
    /// </summary>
    bool IsOpen(MonoBehaviour panel)
    {
        // activeSelf reads the panel's own flag, so a panel switched on under an inactive parent
        // still counts as open.
        return panel != null && panel.gameObject.activeSelf;
    }

    void IsBackToLogin(bool valid)
    {
        // Only false shows the login panel; true does nothing.
        if (!valid)
        {
            LoginPanel.SetActive(true);
        }
    }

    public void ShowAlert(string text)
    {
        // The text is logged even when the label or panel is not assigned, and each missing one is
        // skipped without error.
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
