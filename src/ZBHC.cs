/*
 * Drives an equipment-combining panel: it lists the main character's combinable equipment as rows,
 * lets the player fill four material slots plus one optional luck-item slot, and sends their
 * inventory positions to the server through SuperEquipComposite. EquipInstantiate builds the rows
 * and luck slots from the character's items and the cached item descriptions. ReGrid sorts the
 * rows by composite ID and stamps each row's on-screen index into its name, which AutoSelectEquip
 * later reads back. Filling the fourth slot sends the positions with final argument 0,
 * HeCheng_Click sends them with 1, and HC_Result clears the selection and rebuilds the list.
 * SendPostion is the shared selection state, with int.MaxValue marking an empty slot. Icons are
 * loaded through Global.netload.LoadData, and when bytes are missing, half-second coroutines retry
 * by name until they succeed or a StopCoroutine call cancels them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System;

public class ZBHC : MonoBehaviour
{
    /// <summary>
    /// Toggled by Luck_Click and Other_Click, and closed by every UseLuck method, UnloadLuck and
    /// ReSetSPSI.
    /// </summary>
    public GameObject AllLuckPanel;
    public GameObject HelpPanel;
    public GameObject EquipPref;
    public GameObject AddSuccess;
    public GameObject AddSuccessPlug;
    public GameObject SelectedEffect;
    /// <summary>
    /// Holds the second '_' field of a GetDate message, and is reset to "0" whenever the selection
    /// is reset or a material is removed.
    /// </summary>
    public UILabel SucessLabel;
    /// <summary>
    /// Shows the bonus text set by the chosen UseLuck method (10, 15, 25 or 50), or "0" after
    /// UnloadLuck.
    /// </summary>
    public UILabel AddSucessLabel;
    public Transform EquipTran;
    /// <summary>
    /// Slot roles by index: 0 is the target preview, 1 to 4 mirror SendPostion 0 to 3 (the
    /// materials), and 5 shows the luck item, so at least six entries are needed.
    /// </summary>
    public List<UITexture> ShowItemTex = new List<UITexture>();
    /// <summary>
    /// Four luck slots filled by EquipInstantiate: index 0 for type 18005, 1 for 18004, 2 for 18003
    /// and 3 for 18002.
    /// </summary>
    public List<UITexture> AllLuckTex = new List<UITexture>();
    /// <summary>
    /// Positions passed to SuperEquipComposite; at least five entries are needed. Entries 0 to 3
    /// hold materials and entry 4 holds the luck item. int.MaxValue means empty, so an unchosen
    /// luck slot is sent as int.MaxValue.
    /// </summary>
    public List<int> SendPostion = new List<int>();
    /// <summary>
    /// Inventory position of the luck item found for each AllLuckTex slot, or int.MaxValue when
    /// there is none; a UseLuck method copies it into SendPostion[4].
    /// </summary>
    public List<int> LuckPostion = new List<int>();
    /// <summary>
    /// Listed equipment rows keyed by inventory position, cleared and refilled by EquipInstantiate
    /// and enumerated by AutoSelectEquip, ReSetSPSI and Update_Icon.
    /// </summary>
    private Dictionary<int, EquipItem> mEquip = new Dictionary<int, EquipItem>();
    public Shader Item_Shader;
    public UIScrollBar mScroll;
    /// <summary>
    /// TargetID is the type ID of the last target message, or 0 when there was none or it failed to
    /// parse. SelectedEquipNum counts the filled material slots and is kept between 0 and 4.
    /// </summary>
    private int TargetID, SelectedEquipNum;

    /// <summary>
    /// Assigned in Start from Global.mUIReceive; TargetEquip_Click uses its itemTipPanel.
    /// </summary>
    private UIMsgReceive _UIMsgReceive = null;

    // Use this for initialization
    void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // mEquip is still empty here, so the reset only clears slots and panels before the first
        // build.
        ReSetSPSI();
        EquipInstantiate();
    }

    /// <summary>
    /// Expects the text before the first '?' to hold at least two '_'-separated fields: the target
    /// type ID, then the label text. For example, "20031_45?x" sets TargetID to 20031 and
    /// SucessLabel to "45". A non-numeric ID leaves TargetID at 0.
    /// </summary>
    public void GetDate(string msg)
    {
        // A retry for an older preview would show its icon over this one.
        StopCoroutine("UpDataTargetDef");
        msg = msg.Split('?')[0];
        AddSuccess.SetActive(true);
        int.TryParse(msg.Split('_')[0], out TargetID);
        SucessLabel.text = msg.Split('_')[1];
        bool isContinue = false;
        // StartCoroutine by name runs a coroutine only up to its first yield. That yield is the
        // half-second wait, so the refresh runs on a later frame, after this lock is released.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TargetID))
            {
                isContinue = true;
                Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] _Data;
                string ID2Sting = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetID].mIconID);
                string _str = "data/i/" + ID2Sting + ".jpg";
                _Data = Global.netload.LoadData(_str, 288);
                if (_Data != null)
                {
                    _IconTex = Global.byte2texture(_Data);
                    if (_IconTex != null)
                    {
                        Material tmpMat = new Material(Item_Shader);
                        tmpMat.mainTexture = _IconTex;
                        ShowItemTex[0].material = tmpMat;
                        ShowItemTex[0].gameObject.SetActive(true);
                        // The collider on the preview slot's parent is enabled only while an icon
                        // is shown. LoadEquip and UnloadEquip disable it again when the selection
                        // changes.
                        ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                        _IconTex = null;
                        tmpMat = null;
                    }
                    _Data = null;
                }
                else
                {
                    // Missing bytes mean the icon is not available yet. The description is
                    // requested again and UpDataTargetDef retries every half second.
                    Global.mInterClient.GetItemDesp(TargetID);
                    Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                    tmpdic.Add("TypeID", TargetID);
                    StartCoroutine("UpDataTargetDef", tmpdic);
                }
            }
            // Reached when the description is not cached at all; it uses the same request and
            // retry as the missing-bytes branch.
            if (!isContinue)
            {
                Global.mInterClient.GetItemDesp(TargetID);
                Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                tmpdic.Add("TypeID", TargetID);
                StartCoroutine("UpDataTargetDef", tmpdic);
            }
        }
    }

    /// <summary>
    /// Ignores msg and starts over: it empties every slot, scrolls the list back to the top and
    /// rebuilds the rows from the current inventory.
    /// </summary>
    public void HC_Result(string msg)
    {
        ReSetSPSI();
        mScroll.scrollValue = 0;
        EquipInstantiate();
    }

    /// <summary>
    /// Like GetDate, except that msg carries only the type ID before '?'. AddSuccess and
    /// SucessLabel are left as they are, and the material slots keep their contents.
    /// </summary>
    public void HC_Success(string msg)
    {
        StopCoroutine("UpDataTargetDef");
        msg = msg.Split('?')[0];
        int.TryParse(msg, out TargetID);
        bool isContinue = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TargetID))
            {
                isContinue = true;
                Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] _Data;
                string ID2Sting = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetID].mIconID);
                string _str = "data/i/" + ID2Sting + ".jpg";
                _Data = Global.netload.LoadData(_str, 288);
                if (_Data != null)
                {
                    _IconTex = Global.byte2texture(_Data);
                    if (_IconTex != null)
                    {
                        Material tmpMat = new Material(Item_Shader);
                        tmpMat.mainTexture = _IconTex;
                        ShowItemTex[0].material = tmpMat;
                        ShowItemTex[0].gameObject.SetActive(true);
                        ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                        _IconTex = null;
                        tmpMat = null;
                    }
                    _Data = null;
                }
                else
                {
                    Global.mInterClient.GetItemDesp(TargetID);
                    Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                    tmpdic.Add("TypeID", TargetID);
                    StartCoroutine("UpDataTargetDef", tmpdic);
                }
            }
            if (!isContinue)
            {
                Global.mInterClient.GetItemDesp(TargetID);
                Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                tmpdic.Add("TypeID", TargetID);
                StartCoroutine("UpDataTargetDef", tmpdic);
            }
        }
    }

    /// <summary>
    /// Rebuilds the luck slots and equipment rows from the main character's items. The row
    /// container stays hidden while rows are destroyed and created, and is shown again after ReGrid
    /// has placed them.
    /// </summary>
    private void EquipInstantiate()
    {
        ReSetAllLuck();
        EquipTran.gameObject.SetActive(false);
        // Icon retries that hold the old rows end with them.
        StopCoroutine("UpDataEquipDef");
        StopCoroutine("UpdataSelectedDef");
        // Destroy takes effect at the end of the frame, so old rows are still children when ReGrid
        // runs. Their names already carry an "index_" prefix, so ReGrid's match on the bare
        // composite ID skips them.
        foreach (Transform tran in EquipTran)
        {
            if (tran.name != "SelectMark")
            {
                GameObject.Destroy(tran.gameObject);
            }
        }
        mEquip.Clear();
        lock (Global.mInterClient.mItemDesp2)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                // Scans every inventory index up to TOTAL_ROLE_ITEM_NUM. The same item is checked
                // for a luck slot and then, separately, for an equipment row.
                for (int i = 0; i < (int)RoleItemLimit.TOTAL_ROLE_ITEM_NUM; i++)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                    {
                        InterItem roleItem = Global.mInterClient.mMainCharacter.mItems[i];
                        // Subtype 201 with one of four type IDs fills a luck slot. If several
                        // items share a type, the last one scanned supplies the position. The
                        // slot's collider is enabled even when its icon could not be loaded, and
                        // no retry is scheduled for luck icons.
                        if (roleItem.mSubType == 201)
                        {
                            switch (roleItem.mTypeID)
                            {
                                case 18005:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(roleItem.mTypeID))
                                    {
                                        InterItemDef tmpDef = Global.mInterClient.mItemDesp2[roleItem.mTypeID];
                                        string ID2Sting = ToolsID2String.tran(tmpDef.mIconID);
                                        string _str = "data/i/" + ID2Sting + ".jpg";
                                        byte[] _Data = Global.netload.LoadData(_str, 288);
                                        if (_Data != null)
                                        {
                                            Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            _IconTex = Global.byte2texture(_Data);
                                            if (_IconTex != null)
                                            {
                                                Material tmpMat = new Material(Item_Shader);
                                                tmpMat.mainTexture = _IconTex;
                                                AllLuckTex[0].material = tmpMat;
                                                AllLuckTex[0].gameObject.SetActive(true);
                                                _IconTex = null;
                                                tmpMat = null;
                                            }
                                            _Data = null;
                                        }
                                    }
                                    AllLuckTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[0] = roleItem.mPosition;
                                    break;
                                case 18004:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(roleItem.mTypeID))
                                    {
                                        InterItemDef tmpDef = Global.mInterClient.mItemDesp2[roleItem.mTypeID];
                                        string ID2Sting = ToolsID2String.tran(tmpDef.mIconID);
                                        string _str = "data/i/" + ID2Sting + ".jpg";
                                        byte[] _Data = Global.netload.LoadData(_str, 288);
                                        if (_Data != null)
                                        {
                                            Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            _IconTex = Global.byte2texture(_Data);
                                            if (_IconTex != null)
                                            {
                                                Material tmpMat = new Material(Item_Shader);
                                                tmpMat.mainTexture = _IconTex;
                                                AllLuckTex[1].material = tmpMat;
                                                AllLuckTex[1].gameObject.SetActive(true);
                                                _IconTex = null;
                                                tmpMat = null;
                                            }
                                            _Data = null;
                                        }
                                    }
                                    AllLuckTex[1].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[1] = roleItem.mPosition;
                                    break;
                                case 18003:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(roleItem.mTypeID))
                                    {
                                        InterItemDef tmpDef = Global.mInterClient.mItemDesp2[roleItem.mTypeID];
                                        string ID2Sting = ToolsID2String.tran(tmpDef.mIconID);
                                        string _str = "data/i/" + ID2Sting + ".jpg";
                                        byte[] _Data = Global.netload.LoadData(_str, 288);
                                        if (_Data != null)
                                        {
                                            Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            _IconTex = Global.byte2texture(_Data);
                                            if (_IconTex != null)
                                            {
                                                Material tmpMat = new Material(Item_Shader);
                                                tmpMat.mainTexture = _IconTex;
                                                AllLuckTex[2].material = tmpMat;
                                                AllLuckTex[2].gameObject.SetActive(true);
                                                _IconTex = null;
                                                tmpMat = null;
                                            }
                                            _Data = null;
                                        }
                                    }
                                    AllLuckTex[2].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[2] = roleItem.mPosition;
                                    break;
                                case 18002:
                                    if (Global.mInterClient.mItemDesp2.ContainsKey(roleItem.mTypeID))
                                    {
                                        InterItemDef tmpDef = Global.mInterClient.mItemDesp2[roleItem.mTypeID];
                                        string ID2Sting = ToolsID2String.tran(tmpDef.mIconID);
                                        string _str = "data/i/" + ID2Sting + ".jpg";
                                        byte[] _Data = Global.netload.LoadData(_str, 288);
                                        if (_Data != null)
                                        {
                                            Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                            _IconTex = Global.byte2texture(_Data);
                                            if (_IconTex != null)
                                            {
                                                Material tmpMat = new Material(Item_Shader);
                                                tmpMat.mainTexture = _IconTex;
                                                AllLuckTex[3].material = tmpMat;
                                                AllLuckTex[3].gameObject.SetActive(true);
                                                _IconTex = null;
                                                tmpMat = null;
                                            }
                                            _Data = null;
                                        }
                                    }
                                    AllLuckTex[3].transform.parent.GetComponent<BoxCollider>().enabled = true;
                                    LuckPostion[3] = roleItem.mPosition;
                                    break;
                            }
                        }
                        // Only equipment outside the three excluded kinds gets a row, and only
                        // when its description is already cached and its mCompositeId is nonzero.
                        // Items without a cached description are skipped, and no description
                        // request is sent for them.
                        if (InterItemDef.IsEquipment(roleItem.mTypeID) && !InterItemDef.IsMagicEquipment(roleItem.mTypeID) && !InterItemDef.IsGemStone(roleItem.mTypeID)
                            && !InterItemDef.IsYuanShenEquip(roleItem.mTypeID))//是装备非绿裝不是宝石
                        {
                            if (Global.mInterClient.mItemDesp2.ContainsKey(roleItem.mTypeID))
                            {
                                InterItemDef tmpDef = Global.mInterClient.mItemDesp2[roleItem.mTypeID];
                                if (tmpDef.mCompositeId != 0)
                                {
                                    GameObject EquipObj = (GameObject)Instantiate(EquipPref);
                                    // The row is named by its bare composite ID so that ReGrid can
                                    // find it; ReGrid then renames it to "index_comid".
                                    EquipObj.name = tmpDef.mCompositeId + "";
                                    EquipObj.transform.parent = EquipTran;
                                    EquipObj.transform.localScale = Vector3.one;
                                    EquipObj.transform.localPosition = Vector3.zero;
                                    EquipItem tmpitem = EquipObj.GetComponent<EquipItem>();
                                    // mTarget points the row back at this panel. Gou is the row's
                                    // selected tick, which LoadEquip, UnloadEquip and ReSetSPSI
                                    // switch.
                                    tmpitem.mTarget = this.gameObject;
                                    tmpitem.Gou.SetActive(false);
                                    tmpitem.TypeID = roleItem.mTypeID;
                                    tmpitem.ComID = tmpDef.mCompositeId;
                                    tmpitem.Pos = roleItem.mPosition;
                                    tmpitem.Name.text = tmpDef.mName;
                                    string ID2Sting = ToolsID2String.tran(tmpDef.mIconID);
                                    string _str = "data/i/" + ID2Sting + ".jpg";
                                    byte[] _Data = Global.netload.LoadData(_str, 288);
                                    if (_Data != null)
                                    {
                                        Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                        _IconTex = Global.byte2texture(_Data);
                                        if (_IconTex != null)
                                        {
                                            Material tmpMat = new Material(Item_Shader);
                                            tmpMat.mainTexture = _IconTex;
                                            tmpitem.EquipTex.material = tmpMat;
                                            tmpitem.EquipTex.gameObject.SetActive(true);
                                            _IconTex = null;
                                            tmpMat = null;
                                        }
                                        _Data = null;
                                    }
                                    else
                                    {
                                        // Missing icon bytes: the description is requested and
                                        // UpDataEquipDef keeps a reference to this row until the
                                        // icon loads or EquipInstantiate stops the retries.
                                        Global.mInterClient.GetItemDesp(roleItem.mTypeID);
                                        Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                                        tmpdic.Add("TypeID", roleItem.mTypeID);
                                        tmpdic.Add("Equip", tmpitem);
                                        StartCoroutine("UpDataEquipDef", tmpdic);
                                    }
                                    // A repeated position replaces the earlier entry in mEquip,
                                    // while that earlier row object stays under EquipTran.
                                    if (mEquip.ContainsKey(tmpitem.Pos))
                                    {
                                        mEquip[tmpitem.Pos] = tmpitem;
                                    }
                                    else
                                    {
                                        mEquip.Add(tmpitem.Pos, tmpitem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        ReGrid();
        EquipTran.gameObject.SetActive(true);
    }

    /// <summary>
    /// Lays out rows from the top down by ascending composite ID, 80 units apart starting at y =
    /// 15, and prefixes each name with its index. For example, IDs 30102, 30101 and 30101 give
    /// "0_30101" at 15, "1_30101" at -65 and "2_30102" at -145.
    /// </summary>
    private void ReGrid()
    {
        List<int> Comids = new List<int>();
        List<GameObject> rows = new List<GameObject>();
        foreach (int id in mEquip.Keys)
        {
            Comids.Add(mEquip[id].ComID);
        }
        Comids.Sort();
        foreach (Transform tran in EquipTran)
        {
            if (tran.name != "SelectMark")
            {
                rows.Add(tran.gameObject);
            }
        }
        for (int i = 0; i < Comids.Count; i++)
        {
            // Each matched row is renamed and removed from rows, so duplicate IDs land on distinct
            // rows. The removal is followed at once by break, so the enumeration does not continue
            // after the list changes.
            foreach (GameObject obj in rows)
            {
                if (obj.name == Comids[i] + "")
                {
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 15f - i * 80, obj.transform.localPosition.z);
                    obj.name = i + "_" + obj.name;
                    rows.Remove(obj);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts one row into the first empty material slot. The loop stops one short of SendPostion's
    /// end because the last entry is the luck slot. The target preview is hidden because the
    /// material set is changing. If the row's icon has not loaded yet, UpdataSelectedDef copies it
    /// in later.
    /// </summary>
    private void LoadEquip(EquipItem equip)
    {
        SelectedEffect.transform.localPosition = new Vector3(0f, equip.transform.localPosition.y, 0f);
        SelectedEffect.SetActive(true);
        if (SelectedEquipNum >= 4)
        {
            Global.Alert("装备已满,请先合成!");
        }
        else
        {
            ShowItemTex[0].gameObject.SetActive(false);
            ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = false;
            for (int i = 0; i < SendPostion.Count - 1; i++)
            {
                if (SendPostion[i] == int.MaxValue)
                {
                    if (equip.EquipTex.mainTexture != null)
                    {
                        ShowItemTex[i + 1].mainTexture = equip.EquipTex.mainTexture;
                        ShowItemTex[i + 1].gameObject.SetActive(true);
                    }
                    else
                    {
                        Dictionary<string, object> tmpdic = new Dictionary<string, object>();
                        tmpdic.Add("SelectedEquip", ShowItemTex[i + 1]);
                        tmpdic.Add("Equip", equip);
                        StartCoroutine("UpdataSelectedDef", tmpdic);
                    }
                    SendPostion[i] = equip.Pos;
                    equip.Gou.SetActive(true);
                    SelectedEquipNum++;
                    // Filling the fourth slot sends all five positions with final argument 0;
                    // SendPostion[4] is int.MaxValue if no luck item has been chosen.
                    if (SelectedEquipNum >= 4)
                    {
                        SelectedEquipNum = 4;
                        Global.mInterClient.SuperEquipComposite(SendPostion[0], SendPostion[1], SendPostion[2], SendPostion[3], SendPostion[4], 0);    
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Frees the slot holding this row's position. It also stops any pending target retry and hides
    /// the preview, so a late icon cannot reappear for an incomplete set. If the row is in no slot,
    /// only the highlight moves.
    /// </summary>
    private void UnloadEquip(EquipItem equip)
    {
        SelectedEffect.transform.localPosition = new Vector3(0f, equip.transform.localPosition.y, 0f);
        SelectedEffect.SetActive(true);
        for (int i = 0; i < SendPostion.Count; i++)
        {
            if (SendPostion[i] == equip.Pos)
            {
                StopCoroutine("UpDataTargetDef");
                ShowItemTex[0].gameObject.SetActive(false);
                ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = false;
                ShowItemTex[i + 1].gameObject.SetActive(false);
                SendPostion[i] = int.MaxValue;
                SucessLabel.text = "0";
                equip.Gou.SetActive(false);
                SelectedEquipNum--;
                if (SelectedEquipNum <= 0)
                {
                    SelectedEquipNum = 0;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Toggles the luck-item picker; the UseLuck methods and UnloadLuck close it again.
    /// </summary>
    private void Luck_Click()
    {
        if (AllLuckPanel.activeSelf)
        {
            AllLuckPanel.SetActive(false);
        }
        else
        {
            AllLuckPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Finds four rows from one composite group and loads them through LoadEquip. It alerts and
    /// returns early when there are too few rows or when no group has four members.
    /// </summary>
    private void AutoSelectEquip()
    {
        // childCount includes the SelectMark child when it is present, so fewer than five children
        // then means fewer than four equipment rows.
        if (EquipTran.childCount < 5)
        {
            Global.Alert("材料不足，无法合成!");
            SelectedEffect.SetActive(false);
            return;
        }
        // Clears any earlier selection so that all four material slots are free for the rows
        // chosen below.
        ReSetSPSI();
        List<GameObject> rows = new List<GameObject>();
        // Collects the rows in on-screen order by matching the index prefix given by ReGrid.
        for (int i = 0; i < mEquip.Count; i++)
        {
            foreach (int key in mEquip.Keys)
            {
                if (mEquip[key].gameObject.name.Split('_')[0] == i + "")
                {
                    rows.Add(mEquip[key].gameObject);
                    break;
                }
            }
        }

        // Reads each composite ID back from the row name "index_comid", in on-screen order.
        List<int> IDs = new List<int>();
        for (int i = 0; i < rows.Count; i++)
        {
            int comId = 0;
            int.TryParse(rows[i].gameObject.name.Split('_')[1], out comId);
            IDs.Add(comId);
        }

        // The group is the composite ID divided by 100 using integer division: 30101 and 30199
        // both fall in group 301, and 30201 falls in 302.
        Dictionary<int, int> HcIds = new Dictionary<int, int>();
        for (int i = 0; i < IDs.Count; i++)
        {//是否能合成判定1#
            int groupId = IDs[i] / 100;
            if (HcIds.ContainsKey(groupId))
            {
                HcIds[groupId]++;
            }
            else
            {
                HcIds.Add(groupId, 1);
            }
        }

        // Counts copies of each exact composite ID, so that four identical items can be preferred
        // below.
        Dictionary<int, int> comIdCounts = new Dictionary<int, int>();
        for (int i = 0; i < IDs.Count; i++)
        {//是否能合成判定2#
            if (comIdCounts.ContainsKey(IDs[i]))
            {
                comIdCounts[IDs[i]]++;
            }
            else
            {
                comIdCounts.Add(IDs[i], 1);
            }
        }

        // startRow first becomes the first row of the first enumerated group with four or more
        // members. Because the rows are sorted by composite ID, a group's rows sit next to each
        // other.
        int startRow = 0;
        bool ishc = false;
        foreach (int groupId in HcIds.Keys)
        {//是否能合成判定3#
            if (HcIds[groupId] >= 4)
            {
                ishc = true;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (IDs[i] / 100 == groupId)
                    {
                        int.TryParse(rows[i].gameObject.name.Split('_')[0], out startRow);
                        break;
                    }
                }
                break;
            }
        }
        if (ishc)
        {
            // For every group with four or more members, a composite ID that has four or more
            // copies on its own moves startRow to its first row. Example: sorted IDs 30101
            // followed by four 30102 give startRow 0, then 1, selecting rows 1 to 4.
            foreach (int groupId in HcIds.Keys)
            {
                if (HcIds[groupId] >= 4)
                {
                    foreach (int comId in comIdCounts.Keys)
                    {
                        if (comId / 100 == groupId && comIdCounts[comId] >= 4)
                        {
                            for (int i = 0; i < rows.Count; i++)
                            {
                                if (rows[i].gameObject.name.Split('_')[1] == comId.ToString())
                                {
                                    int.TryParse(rows[i].gameObject.name.Split('_')[0], out startRow);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        if (!ishc)
        {
            Global.Alert("品级不一样，无法合成!");
            SelectedEffect.SetActive(false);
            return;
        }
        // Selects the four consecutive rows from startRow. This relies on ReGrid's sort keeping
        // the group contiguous. The fourth LoadEquip call also sends the preview request.
        for (int i = startRow; i < startRow + 4; i++)
        {
            foreach (Transform tran in EquipTran)
            {
                if (tran.name != "SelectMark" && tran.name.Split('_')[0] == i + "")
                {
                    LoadEquip(tran.GetComponent<EquipItem>());
                    break;
                }
            }
        }
        SelectedEffect.SetActive(false);
    }

    /// <summary>
    /// Sends the same five positions as the fourth LoadEquip, but with final argument 1.
    /// SendPostion[4] may still be int.MaxValue.
    /// </summary>
    private void HeCheng_Click()
    {
        if (SelectedEquipNum < 4)
        {
            Global.Alert("材料不足，无法合成!");
        }
        else
        {
            Global.mInterClient.SuperEquipComposite(SendPostion[0], SendPostion[1], SendPostion[2], SendPostion[3], SendPostion[4], 1);
        }
    }

    /// <summary>
    /// The four UseLuck methods differ only in slot index and bonus text. Each copies its luck
    /// item's position into SendPostion[4] and its icon into ShowItemTex[5]. No request is sent
    /// here; the position goes out with the next SuperEquipComposite call.
    /// </summary>
    private void UseLuck1()
    {
        ShowItemTex[5].mainTexture = AllLuckTex[0].mainTexture;
        ShowItemTex[5].gameObject.SetActive(true);
        SendPostion[4] = LuckPostion[0];
        AddSucessLabel.text = "10";
        AddSuccessPlug.SetActive(true);
        CloseAllLuckPanel();
    }
    private void UseLuck2()
    {
        ShowItemTex[5].mainTexture = AllLuckTex[1].mainTexture;
        ShowItemTex[5].gameObject.SetActive(true);
        SendPostion[4] = LuckPostion[1];
        AddSucessLabel.text = "15";
        AddSuccessPlug.SetActive(true);
        CloseAllLuckPanel();
    }
    private void UseLuck3()
    {
        ShowItemTex[5].mainTexture = AllLuckTex[2].mainTexture;
        ShowItemTex[5].gameObject.SetActive(true);
        SendPostion[4] = LuckPostion[2];
        AddSucessLabel.text = "25";
        AddSuccessPlug.SetActive(true);
        CloseAllLuckPanel();
    }
    private void UseLuck4()
    {
        ShowItemTex[5].mainTexture = AllLuckTex[3].mainTexture;
        ShowItemTex[5].gameObject.SetActive(true);
        SendPostion[4] = LuckPostion[3];
        AddSucessLabel.text = "50";
        AddSuccessPlug.SetActive(true);
        CloseAllLuckPanel();
    }

    /// <summary>
    /// Clears only the luck slot; the material slots and any target preview stay as they are.
    /// </summary>
    private void UnloadLuck()
    {
        ShowItemTex[5].gameObject.SetActive(false);
        SendPostion[4] = int.MaxValue;
        AddSucessLabel.text = "0";
        AddSuccessPlug.SetActive(false);
        CloseAllLuckPanel();
    }
    /// <summary>
    /// TargetID stays 0 until a GetDate or HC_Success message parses a nonzero ID.
    /// </summary>
    private void TargetEquip_Click()
    {
        if (TargetID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, TargetID, string.Empty, 0, 0);
        }
    }

    private void Help_Click()
    {
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
        else
        {
            HelpPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Closes both panels without toggling, unlike Luck_Click and Help_Click.
    /// </summary>
    private void Other_Click()
    {
        if (AllLuckPanel.activeSelf)
        {
            AllLuckPanel.SetActive(false);
        }
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
    }

    private void CloseAllLuckPanel()
    {
        AllLuckPanel.SetActive(false);
    }

    private void CloseHelpPanel()
    {
        HelpPanel.SetActive(false);
    }

    /// <summary>
    /// Returns the panel to having no selection: it hides every preview texture (target, materials
    /// and luck), sets every SendPostion entry to int.MaxValue, unticks all rows and hides the side
    /// panels.
    /// </summary>
    private void ReSetSPSI()//重置发送的物品位置
    {
        for (int i = 0; i < ShowItemTex.Count; i++)
        {
            ShowItemTex[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < SendPostion.Count; i++)
        {
            SendPostion[i] = int.MaxValue;
        }
        foreach (int id in mEquip.Keys)
        {
            // A row passed to Destroy compares equal to null under Unity's overloaded ==, so this
            // check skips rows that are already gone.
            if (mEquip[id] != null)
            {
                mEquip[id].Gou.SetActive(false);
            }
        }
        SucessLabel.text = "0";
        SelectedEquipNum = 0;
        SelectedEffect.SetActive(false);
        AddSuccess.SetActive(false);
        AllLuckPanel.SetActive(false);
        HelpPanel.SetActive(false);
        AddSuccessPlug.SetActive(false);
    }

    /// <summary>
    /// Hides the luck icons, disables their colliders and empties LuckPostion, so only the luck
    /// types that EquipInstantiate finds again get an active slot.
    /// </summary>
    private void ReSetAllLuck()
    {
        for (int i = 0; i < AllLuckTex.Count; i++)
        {
            AllLuckTex[i].gameObject.SetActive(false);
            AllLuckTex[i].transform.parent.GetComponent<BoxCollider>().enabled = false;
        }
        for (int i = 0; i < LuckPostion.Count; i++)
        {
            LuckPostion[i] = int.MaxValue;
        }
    }

    /// <summary>
    /// Reloads the icon of every row whose icon path equals url. The target and luck slots are not
    /// touched, and nothing is retried if the bytes are still missing.
    /// </summary>
    public void Update_Icon(string url)
    {
        Texture2D _IconTex = new Texture2D(1, 1);
        byte[] _Data;
        foreach (int i in mEquip.Keys)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (mEquip.ContainsKey(i) && Global.mInterClient.mItemDesp2.ContainsKey(mEquip[i].TypeID))
                {
                    string ID2Sting = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mEquip[i].TypeID].mIconID);
                    string _str = "data/i/" + ID2Sting + ".jpg";
                    if (_str == url)
                    {
                        _Data = Global.netload.LoadData(_str, 288);
                        if (_Data != null)
                        {
                            _IconTex = Global.byte2texture(_Data);
                            if (_IconTex != null)
                            {
                                Material tmpMat = new Material(Item_Shader);
                                tmpMat.mainTexture = _IconTex;
                                mEquip[i].EquipTex.material = tmpMat;
                                mEquip[i].EquipTex.gameObject.SetActive(true);
                                _IconTex = null;
                                tmpMat = null;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits half a second and retries. It keeps rescheduling itself until the row's icon texture
    /// exists or the rows are rebuilt.
    /// </summary>
    private IEnumerator UpdataSelectedDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        ReFreshSelectedDef(param);
    }

    /// <summary>
    /// Copies the row's texture into the material slot once the row has one. It never asks the
    /// server and relies on UpDataEquipDef or Update_Icon to fill the row first.
    /// </summary>
    private void ReFreshSelectedDef(object tmp)
    {
        Dictionary<string, object> tmpdic = (Dictionary<string, object>)tmp;
        UITexture tmpSelectedEquip = (UITexture)tmpdic["SelectedEquip"];
        EquipItem tmpEquip = (EquipItem)tmpdic["Equip"];
        if (tmpEquip.EquipTex.mainTexture != null)
        {
            tmpSelectedEquip.mainTexture = tmpEquip.EquipTex.mainTexture;
            tmpSelectedEquip.gameObject.SetActive(true);
        }
        else
        {
            tmpdic = new Dictionary<string, object>();
            tmpdic.Add("SelectedEquip", tmpSelectedEquip);
            tmpdic.Add("Equip", tmpEquip);
            StartCoroutine("UpdataSelectedDef", tmpdic);
        }
    }

    /// <summary>
    /// Half-second delay before ReFreshEquipDef. EquipInstantiate stops it by name, which cancels
    /// every pending row retry at once.
    /// </summary>
    private IEnumerator UpDataEquipDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        ReFreshEquipDef(param);
    }

    /// <summary>
    /// If the description is absent, nothing is rescheduled and the row stays without an icon. If
    /// only the bytes are absent, the description is requested again and another half-second retry
    /// starts.
    /// </summary>
    private void ReFreshEquipDef(object tmp)
    {
        Dictionary<string, object> tmpdic = (Dictionary<string, object>)tmp;
        int tmpTypeID = (int)tmpdic["TypeID"];
        EquipItem tmpEquip = (EquipItem)tmpdic["Equip"];

        if (Global.mInterClient.mItemDesp2.ContainsKey(tmpTypeID))
        {
            InterItemDef tmpDef = Global.mInterClient.mItemDesp2[tmpTypeID];
            string tmpstr = ToolsID2String.tran(tmpDef.mIconID);
            string _str = "data/i/" + tmpstr + ".jpg";
            byte[] _Data = Global.netload.LoadData(_str, 288);
            if (_Data != null)
            {
                Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                _IconTex = Global.byte2texture(_Data);
                if (_IconTex != null)
                {
                    Material tmpMat = new Material(Item_Shader);
                    tmpMat.mainTexture = _IconTex;
                    tmpEquip.EquipTex.material = tmpMat;
                    tmpEquip.EquipTex.gameObject.SetActive(true);
                    _IconTex = null;
                    tmpMat = null;
                }
                _Data = null;
            }
            else
            {
                Global.mInterClient.GetItemDesp(tmpTypeID);
                tmpdic = new Dictionary<string, object>();
                tmpdic.Add("TypeID", tmpTypeID);
                tmpdic.Add("Equip", tmpEquip);
                StartCoroutine("UpDataEquipDef", tmpdic);
            }
        }
    }

    /// <summary>
    /// Half-second delay before ReFreshTargetDef; GetDate, HC_Success and UnloadEquip stop it by
    /// name.
    /// </summary>
    private IEnumerator UpDataTargetDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        ReFreshTargetDef(param);
    }

    /// <summary>
    /// Unlike the equipment retry, a missing description reschedules without asking the server
    /// again. The retry continues until the icon loads, or a newer result or a freed slot stops it.
    /// </summary>
    private void ReFreshTargetDef(object tmp)
    {
        Dictionary<string, object> tmpdic = (Dictionary<string, object>)tmp;
        int tmpTypeID = (int)tmpdic["TypeID"];
        bool isContinue = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(tmpTypeID))
            {
                isContinue = true;
                Texture2D _IconTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] _Data;
                string ID2Sting = ToolsID2String.tran(Global.mInterClient.mItemDesp2[tmpTypeID].mIconID);
                string _str = "data/i/" + ID2Sting + ".jpg";
                _Data = Global.netload.LoadData(_str, 288);
                if (_Data != null)
                {
                    _IconTex = Global.byte2texture(_Data);
                    if (_IconTex != null)
                    {
                        Material tmpMat = new Material(Item_Shader);
                        tmpMat.mainTexture = _IconTex;
                        // The same slot update as in GetDate: the preview icon is shown and its
                        // parent collider is enabled.
                        ShowItemTex[0].material = tmpMat;
                        ShowItemTex[0].gameObject.SetActive(true);
                        ShowItemTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
                        _IconTex = null;
                        tmpMat = null;
                    }
                    _Data = null;
                }
                else
                {
                    Global.mInterClient.GetItemDesp(TargetID);
                    tmpdic = new Dictionary<string, object>();
                    tmpdic.Add("TypeID", tmpTypeID);
                    StartCoroutine("UpDataTargetDef", tmpdic);
                }
            }
            if (!isContinue)
            {
                tmpdic = new Dictionary<string, object>();
                tmpdic.Add("TypeID", tmpTypeID);
                StartCoroutine("UpDataTargetDef", tmpdic);
            }
        }
    }
}
