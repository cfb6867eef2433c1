/*
 * Builds an equipment wash-and-pray panel from the main character's worn items and relays the
 * player's clicks to the server. LoadWornEquip fills UI slots in the order the item dictionary
 * yields them. For each equipment category it records the UI slot (equipPos) and the item position
 * (allEquipPos), then selects the first filled slot. A slot click sets currentEquipIndex and calls
 * PolishAttribute to draw that item's stored bonus. The three action buttons call
 * EquipPrayerUpgrade with modes 0, 1 and 2, and WashResule shows the reply according to the
 * isQiling and isSure flags the last button set.
 */
using UnityEngine;
using System.Collections.Generic;

using InterMsg;
using InterSource;
using System;



public class EquipPolished : MonoBehaviour
{
    /// <summary>
    /// Keyed by item mPosition; Update_RoleIcon reaches a slot's texture through this map, using
    /// the positions of the items held in ItemItArr.
    /// </summary>
    Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>(); //用于存贮装备贴图
    /// <summary>
    /// Holds only the items that were given a slot, in the order they were placed.
    /// </summary>
    List<InterMsg.InterItem> ItemItArr = new List<InterMsg.InterItem>();//用于存贮装备信息
    /// <summary>
    /// Index is a category fixed by the switch in LoadWornEquip (0 for wuqi, 2 for yifu, 11 for
    /// maozi and so on); value is the UI slot that item landed in. Example: if the -6 item is
    /// enumerated first and the -4 item second, equipPos[2] = 0 and equipPos[0] = 1.
    /// </summary>
    int[] equipPos = new int[12];
    /// <summary>
    /// Same category index as equipPos, but the value is the item's mPosition. EquipPrayerUpgrade
    /// receives this value, and PolishAttribute and QilingButton match items against it. Entries
    /// for categories never loaded stay 0.
    /// </summary>
    int[] allEquipPos = new int[12];
    /// <summary>
    /// Stays -1 until a slot handler runs; the three action buttons refuse to send a request while
    /// it is -1.
    /// </summary>
    int currentEquipIndex = -1;

    public UIButtonMessage[] equipButton;
    public UITexture[] equipTex;
    public Shader Item_Shader;
    public UILabel[] equipLab;
    public GameObject introSp;
    /// <summary>
    /// Toggle state for the help panel; Introduce_Click resets it so the next PolishedIntro click
    /// opens the panel again.
    /// </summary>
    private bool isClickIntro;
    public UILabel[] polishLabel;
    /// <summary>
    /// Next free UI slot while LoadWornEquip runs, and afterwards the number of slots filled.
    /// </summary>
    private int equipNum;
    public UITexture currentEquip;
    public GameObject cursor;
    /// <summary>
    /// Set by QilingButton or SureButton (one true at a time) and cleared by PolishedButton;
    /// WashResule reads both to decide where to show the reply.
    /// </summary>
    private bool isQiling;
    private bool isSure;

    void Start()
    {
        isQiling = false;
        isSure = false;
        // The cursor stays hidden until a slot handler positions it.
        cursor.SetActive(false);
        LoadWornEquip();
    }

    //显示洗练结果
    public void WashResule(object msg)
    {

        // msg must be a Dictionary<object, object> holding a string under "attr" and an int under
        // "add"; any other shape throws on the casts.
        Dictionary<object, object> res = (Dictionary<object, object>)msg;
        string attrName = (string)res["attr"];
        int attrAdd = (int)res["add"];

        // Pray reply: shown in labels 1 and 2, while labels 3 and 4 are cleared.
        if (isQiling)
        {
            polishLabel[3].text = string.Empty;
            polishLabel[4].text = string.Empty;
            polishLabel[1].text = attrName;
            polishLabel[2].text = attrAdd.ToString();

        }
        else if (isSure)
        {
            // Confirm reply: values go to labels 3 and 4. PolishAttribute below then clears every
            // label and refills 0, 3 and 4 from the item's stored mWashPrayAdd, so the stored
            // value is what remains on screen.
            polishLabel[1].text = string.Empty;
            polishLabel[2].text = string.Empty;
            polishLabel[3].text = attrName;
            polishLabel[4].text = attrAdd.ToString();

            PolishAttribute();
        }
        else if (! isQiling && !isSure)
        {
            // Wash reply (PolishedButton cleared both flags): only labels 1 and 2 are written, so
            // labels 3 and 4 keep whatever the last PolishAttribute put there.
            polishLabel[1].text = attrName;
            polishLabel[2].text = attrAdd.ToString();
        }

    }

    public void PolishedResult(object msg)
    {
        Dictionary<object, object> res = (Dictionary<object, object>)msg;
        int id = (int)res["res"];
    }

    //加载装备
    private void LoadWornEquip()
    {
        Texture2D load_texture = new Texture2D(1, 1);
        byte[] data;
        string res_name;
        string res_full_name;
        bool isEquip = false;
        bool isJiezhi = false;

        // Slots are handed out from 0 in the order mItems yields its items, not in category order.
        equipNum = 0;

        UITexture tempEquipTex = new UITexture();

        // Both collections are rebuilt from scratch on every load, so earlier entries do not
        // linger.
        ItemArr.Clear();
        ItemItArr.Clear();

        currentEquip.shader = null;
        currentEquip.mainTexture = null;
        currentEquip.material = null;

        // Every slot is wiped and its row shown again; rows still without a name after the item
        // pass are hidden at the end.
        for (int i = 0; i < equipTex.Length; i++)
        {
            equipLab[i].transform.parent.gameObject.SetActive(true);

            equipTex[i].shader = null;
            equipTex[i].mainTexture = null;
            equipTex[i].material = null;
            equipLab[i].text = string.Empty;
        }

        // Both shared collections stay locked for the whole pass, mItemDesp2 first and then
        // mItems; PolishAttribute and QilingButton lock the same item collection.
        lock (Global.mInterClient.mItemDesp2)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                ///create item

                foreach (InterMsg.InterItem pItem in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    // Reset for each item, so a position with no case (such as -16) skips the icon
                    // step below.
                    isEquip = false;
                    isJiezhi = false;

                    // Each handled case takes the next UI slot and writes the item's name there.
                    // It binds the slot button to the handler named in functionName and records
                    // the category's UI slot and item position.
                    switch (pItem.mPosition)
                    {
                        case -4:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            // Only the -4 and -6 names are wrapped: a line break plus an indent is
                            // inserted after each '·' so the name spans two lines.
                            if (equipLab[equipNum].text.Contains("·"))
                            {
                                equipLab[equipNum].text = equipLab[equipNum].text.Replace("·", "·\n       ");
                            }
                            // UIButtonMessage invokes the method of this name on its target, e.g.
                            // wuqi below.
                            equipButton[equipNum].functionName = "wuqi";
                            equipPos[0] = equipNum;
                            allEquipPos[0] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -6:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            if (equipLab[equipNum].text.Contains("·"))
                            {
                                equipLab[equipNum].text = equipLab[equipNum].text.Replace("·", "·\n       ");
                            }
                            equipButton[equipNum].functionName = "yifu";
                            equipPos[2] = equipNum;
                            allEquipPos[2] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -8:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "maozi";
                            equipPos[11] = equipNum;
                            allEquipPos[11] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -10:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "zuojiezhi";
                            equipPos[3] = equipNum;
                            allEquipPos[3] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -11:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "youjiezhi";
                            equipPos[4] = equipNum;
                            allEquipPos[4] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -12:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "zuoshou";
                            equipPos[5] = equipNum;
                            allEquipPos[5] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -13:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "youshou";
                            equipPos[6] = equipNum;
                            allEquipPos[6] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -14:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "xianglian";
                            equipPos[1] = equipNum;
                            allEquipPos[1] = pItem.mPosition;
                            equipNum++;
                            break;

                        // Items at -16 get no slot and are stored in neither ItemItArr nor
                        // ItemArr.
                        case -16:
                            //宝石
                            break;

                        case -18:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "yaodai";
                            equipPos[8] = equipNum;
                            allEquipPos[8] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -20:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "xiezi";
                            equipPos[9] = equipNum;
                            allEquipPos[9] = pItem.mPosition;
                            equipNum++;
                            break;

                        case -22:
                            isEquip = true;
                            tempEquipTex = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[pItem.mTypeID].mName;
                            equipButton[equipNum].functionName = "baoshi";
                            equipPos[10] = equipNum;
                            allEquipPos[10] = pItem.mPosition;
                            equipNum++;
                            break;
                    }

                    if (isEquip)
                    {
                        //图片iconid转换
                        res_name = ToolsID2String.tran(Global.mInterClient.mItemDesp2[pItem.mTypeID].mIconID);
                        // Icon path is data/i/<converted id>.jpg; Update_RoleIcon rebuilds the
                        // same string to compare with incoming URLs.
                        res_full_name = "data/i/" + res_name + ".jpg";
                        data = Global.netload.LoadData(res_full_name, 288);
                        // If LoadData returns null, the slot is still shown and recorded, just
                        // without a material; a later Update_RoleIcon call with this path can
                        // assign it.
                        if (data != null)
                        {
                            load_texture = Global.byte2texture(data);
                            if (load_texture != null)
                            {
                                // Each icon gets its own material built from Item_Shader.
                                Material im = new Material(Item_Shader);
                                im.mainTexture = load_texture;
                                tempEquipTex.material = im;
                                if(isJiezhi)
                                {
                                    tempEquipTex.gameObject.transform.localScale = new Vector3(load_texture.width, load_texture.height, 1);
                                }
                                load_texture = null;
                                im = null;
                            }
                        }
                        tempEquipTex.gameObject.SetActive(true);

                        ItemItArr.Add(pItem);
                        // The position key lets Update_RoleIcon find this slot's texture from the
                        // stored item.
                        ItemArr[pItem.mPosition] = tempEquipTex;
                    }
                }
            }
        }

        // equipTex, equipLab and equipButton are indexed by the same slot number throughout; rows
        // whose name is still empty are hidden here.
        for (int i = 0; i < equipLab.Length; i++)
        {
            if (equipLab[i].text == string.Empty)
            {
                equipLab[i].transform.parent.gameObject.SetActive(false);
            }
        }

        tempEquipTex = null;

        // Simulates a click on the first button whose functionName is non-empty, which sets
        // currentEquipIndex, moves the cursor and draws that item's bonus. Only that first match
        // is sent; later buttons are scanned but ignored.
        bool isFindFirst = true;
        for (int i = 0; i < equipButton.Length; i++)
        {
            if (isFindFirst)
            {
                if (equipButton[i].functionName != string.Empty)
                {
                    isFindFirst = false;

                    // The message is sent only when the button has a target.
                    if (equipButton[i].gameObject.GetComponent<UIButtonMessage>().target != null)
                    {
                        equipButton[i].gameObject.GetComponent<UIButtonMessage>().target.SendMessage(equipButton[i].functionName);
                    }
                }
            }
        }
    }

    //更新装备图片
    public void Update_RoleIcon(string url)
    {

        Texture2D load_texture = new Texture2D(1, 1);
        byte[] data;
        string res_name;
        string res_full_name;


        // For each item that got a slot, rebuilds its icon path. If the path equals url, it
        // reloads the texture and swaps a new material onto the slot found through ItemArr. Items
        // with a different path are left as they are.
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            //图片iconid转换
            lock (Global.mInterClient.mItemDesp2)
            {
                res_name = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemItArr[i].mTypeID].mIconID);
                res_full_name = "data/i/" + res_name + ".jpg";

                //change image
                if (res_full_name == url)
                {
                    data = Global.netload.LoadData(res_full_name, 288);
                    if (data != null)
                    {
                        load_texture = Global.byte2texture(data);
                        if (load_texture != null)
                        {
                            Material im = new Material(Item_Shader);
                            im.mainTexture = load_texture;

                            // The ItemArr lookup by position ties the item back to the UITexture
                            // that LoadWornEquip gave it.
                            ItemArr[ItemItArr[i].mPosition].material = im;
                            load_texture = null;
                            im = null;
                        }
                    }
                }
            }
        }
    }

    private void PolishAttribute()
    {
        // Starts from blank labels, so an item with no bonus (mWashPrayAdd <= 0) or with a flag
        // outside 0-10 shows nothing.
        for (int i = 0; i < polishLabel.Length; i++)
        {
            polishLabel[i].text = string.Empty;
        }

        // Needs currentEquipIndex set and equipPos already filled by a load.
        currentEquip.shader = equipTex[equipPos[currentEquipIndex]].shader;
        // The preview copies the selected slot's shader and material; equipPos turns the category
        // index into a slot index.
        currentEquip.material = equipTex[equipPos[currentEquipIndex]].material;

        //wash and pray add
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem pItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // Matches by the item position recorded for the selected category; all items are
                // scanned, and a match redraws the labels.
                if (pItem.mPosition == allEquipPos[currentEquipIndex])
                {
                    if (pItem.mWashPrayAdd > 0)
                    {
                        //属性字段：0最小物理攻击 1最大物理攻击 2最小魔法攻击 3最大魔法攻击 4最小道术攻击 5最大道术攻击 6最小物理防御 7最大物理防御 8最小魔法防御 9最大魔法防御 10气血

                        switch (pItem.mWashPrayflags)
                        {
                            // Each case writes a description with display caps to label 0, and the
                            // name and stored bonus to labels 3 and 4. The caps are text only and
                            // are not checked here. E.g. flag 7 with mWashPrayAdd 150 shows the
                            // flag-7 name and 150.
                            case 0:
                                polishLabel[0].text = "最小物理攻击\n洗练最大300\n洗练祈灵共计最大600";
                                polishLabel[3].text = "最小物理攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 1:
                                polishLabel[0].text = "最大物理攻击\n洗练最大500\n洗练祈灵共计最大1000";
                                polishLabel[3].text = "最大物理攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 2:
                                polishLabel[0].text = "最小魔法攻击\n洗练最大300\n洗练祈灵共计最大600";
                                polishLabel[3].text = "最小魔法攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 3:
                                polishLabel[0].text = "最大魔法攻击\n洗练最大500\n洗练祈灵共计最大1000";
                                polishLabel[3].text = "最大魔法攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 4:
                                polishLabel[0].text = "最小道术攻击\n洗练最大300\n洗练祈灵共计最大600";
                                polishLabel[3].text = "最小道术攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 5:
                                polishLabel[0].text = "最大道术攻击\n洗练最大500\n洗练祈灵共计最大1000";
                                polishLabel[3].text = "最大道术攻击";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 6:
                                polishLabel[0].text = "最小物理防御\n洗练最大100\n洗练祈灵共计最大200";
                                polishLabel[3].text = "最小物理防御";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 7:
                                polishLabel[0].text = "最大物理防御\n洗练最大200\n洗练祈灵共计最大400";
                                polishLabel[3].text = "最大物理防御";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 8:
                                polishLabel[0].text = "最小魔法防御\n洗练最大100\n洗练祈灵共计最大200";
                                polishLabel[3].text = "最小魔法防御";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            case 9:
                                polishLabel[0].text = "最大魔法防御\n洗练最大200\n洗练祈灵共计最大400";
                                polishLabel[3].text = "最大魔法防御";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;

                            // Flag 10 is the only case whose text lists a separate pray cap beside
                            // the wash cap.
                            case 10:
                                polishLabel[0].text = "血量\n洗练最大1000\n祈灵最大1000\n洗练祈灵共计最大2000";
                                polishLabel[3].text = "血量";
                                polishLabel[4].text = pItem.mWashPrayAdd.ToString();
                                break;
                        }
                    }
                }
            }
        }

    }
    void Introduce_Click()
    {
        // Closing through the panel also clears the toggle, so PolishedIntro's next click reopens
        // it.
        isClickIntro = false;
        introSp.SetActive(false);
    }
    //点击洗练按钮
    void PolishedButton()
    {
        ButtonSound();
        // With no slot selected, an error notice goes through Global.mUIReceive's uiToui message
        // instead of a server request.
        if (currentEquipIndex == -1)
        {
            Msgparam res = new Msgparam();
            res.msgType = (int)UiType.NPC;
            res.param = "装备错误";
            Global.mUIReceive.SendMessage("uiToui", res);
            res = null;
            return;
        }

        // Clearing both flags makes WashResule treat the reply as a wash result.
        isQiling = false;
        isSure = false;

        // Mode 0 is wash; QilingButton sends 1 and SureButton sends 2, each for the item position
        // of the selected category.
        Global.mInterClient.EquipPrayerUpgrade(allEquipPos[currentEquipIndex], 0);
    }
    //点击祈灵按钮
    void QilingButton()
    {
        ButtonSound();
        if (currentEquipIndex == -1)
        {
            Msgparam res = new Msgparam();
            res.msgType = (int)UiType.NPC;
            res.param = "装备错误";
            Global.mUIReceive.SendMessage("uiToui", res);
            res = null;
            return;
        }

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem pItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (pItem.mPosition == allEquipPos[currentEquipIndex])
                {
                    // Pray is refused when the selected item has no stored wash bonus
                    // (mWashPrayAdd <= 0), and the flags are left unchanged.
                    if (pItem.mWashPrayAdd <= 0)
                    {
                        Msgparam res = new Msgparam();
                        res.msgType = (int)UiType.NPC;
                        res.param = "请执行洗练后再祈灵！";
                        Global.mUIReceive.SendMessage("uiToui", res);
                        res = null;
                        return;
                    }
                }
            }
        }

        // The pray result is then handled by WashResule's pray branch.
        isSure = false;
        isQiling = true;
        Global.mInterClient.EquipPrayerUpgrade(allEquipPos[currentEquipIndex], 1);
    }
    //点击祈灵确定
    void SureButton()
    {
        if (currentEquipIndex == -1)
        {
            Msgparam res = new Msgparam();
            res.msgType = (int)UiType.NPC;
            res.param = "装备错误";
            Global.mUIReceive.SendMessage("uiToui", res);
            return;
        }
        // The flags are set before the request, so WashResule takes the confirm branch when the
        // reply arrives.
        isSure = true;
        isQiling = false;
        ButtonSound();
        Global.mInterClient.EquipPrayerUpgrade(allEquipPos[currentEquipIndex], 2);
    }

    //点击洗练说明
    void PolishedIntro()
    {
        ButtonSound();
        // Each click flips the help panel's visibility.
        isClickIntro = !isClickIntro;
        if (isClickIntro)
        {
            introSp.SetActive(true);
        }
        else
        {
            introSp.SetActive(false);
        }
    }

    //点击武器
    void wuqi()
    {
        // Each slot handler sets its category, moves the cursor to the y of that slot's row (x 0,
        // z -2) and redraws through PolishAttribute. wuqi moves the cursor first; the other
        // handlers redraw first.
        currentEquipIndex = 0;
        cursor.SetActive(true);
        // equipPos maps category 0 to the UI slot where the -4 item was placed; the cursor follows
        // that row's parent.
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
        PolishAttribute();
    }
    //点击项链
    void xianglian()
    {
        // Category 1 corresponds to the -14 item in LoadWornEquip.
        currentEquipIndex = 1;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击衣服
    void yifu()
    {
        currentEquipIndex = 2;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击左戒指
    void zuojiezhi()
    {
        currentEquipIndex = 3;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击右戒指
    void youjiezhi()
    {
        currentEquipIndex = 4;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击左手镯
    void zuoshou()
    {
        currentEquipIndex = 5;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击右手镯
    void youshou()
    {
        currentEquipIndex = 6;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击勋章
    void xunzhang()
    {
        currentEquipIndex = 7;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击腰带
    void yaodai()
    {
        currentEquipIndex = 8;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击鞋子
    void xiezi()
    {
        currentEquipIndex = 9;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击宝石
    void baoshi()
    {
        // Category 10 holds the -22 item, not the -16 items that LoadWornEquip skips.
        currentEquipIndex = 10;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }
    //点击帽子
    void maozi()
    {
        currentEquipIndex = 11;
        PolishAttribute();
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// All button handlers play their click sound through Global.OpenCloseSound.
    /// </summary>
    void ButtonSound()
    {
        Global.OpenCloseSound();  
    }
}
