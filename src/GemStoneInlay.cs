/*
 * Drives a gem inlay screen: it lists the main character's equipped items by fixed slot, builds a
 * grid of gem cells from the backpack, and lets the player stage gems into four sockets of the
 * selected item before sending inlay or removal requests through Global.mInterClient. Selecting an
 * item copies its four gem values from the gemStone arrays into the socket textures EWGtex.
 * Staging a backpack gem records its cell index in rabbetCount and its item position in
 * currentInlayPos, and GemStoneInlay_Click later sends those positions. Icons for which LoadData
 * returns null are left blank; the Update_* methods rebuild the same path and retry when called
 * with a matching url. Update and FixedUpdate close panels after clicks and run the socket glow
 * animations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GemStoneInlay : MonoBehaviour {
    public Shader Item_Shader;                                                   //Shader
    /// <summary>
    /// gemStone1 to gemStone4 are indexed by fixed equipment slot 0 to 11 and hold the type ID of
    /// the gem in sockets 1 to 4 of that item, 0 when empty; LoadEquipOfGemStoneInlay replaces all
    /// four arrays on every load.
    /// </summary>
    private int[] gemStone1;
    private int[] gemStone2;
    private int[] gemStone3;
    private int[] gemStone4;
    /// <summary>
    /// Display rows in the order items are found; a row index is not a slot index, and equipPos
    /// maps from slot to row.
    /// </summary>
    public UITexture[] equipTex;                                                  //Canvas
    public UILabel[] equipLab;
    /// <summary>
    /// Each button's functionName is set to the row's selection method, and the first load sends
    /// that name to the button target to select a row automatically.
    /// </summary>
    public UIButtonMessage[] equipButton;
    /// <summary>
    /// Four socket textures; a non-null material means the socket shows a gem, either already on
    /// the item or staged from the backpack.
    /// </summary>
    public UITexture[] EWGtex;
    public GameObject TakeOffPanel;
    public GameObject gemPref;
    /// <summary>
    /// Item position to the display texture of that item, so Update_RoleIcon can place an icon that
    /// arrives later.
    /// </summary>
    private Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>();
    /// <summary>
    /// Equipped items shown in the list, kept so Update_RoleIcon can rebuild each icon path and
    /// compare it with an incoming url.
    /// </summary>
    private List<InterMsg.InterItem> ItemItArr = new List<InterMsg.InterItem>();
    /// <summary>
    /// gemObject and geminback are parallel: index i in both refers to the same grid cell, and the
    /// index doubles as the cell number held in rabbetCount and currentGemPosBack.
    /// </summary>
    public List<GameObject> gemObject = new List<GameObject>();
    public List<GemInBack> geminback = new List<GemInBack>();
    public GameObject KeXiangqianBs;
    public UIDraggablePanel dragpanel;
    public GameObject ShowPref;
    public GameObject[] ShowSp;
    public GameObject introducePanel;                                             //介绍界面
    private UIMsgReceive uiMsgRec;
    private GameObject ShowItemPanel;
    private ShowPanel showpanel;
    public UISprite[] Effect;                                                     //特效
    public GameObject bg;
    public UILabel EffectIntro;
    public UITexture currentEquip;                                                //当前装备
    public GameObject Introduce;
    public GameObject cursor;
    /// <summary>
    /// Slot index to display row, used to find the row texture and the row label that positions the
    /// cursor.
    /// </summary>
    private int[] equipPos = new int[12];
    /// <summary>
    /// Icon ID of the gem already on the selected item in each socket, -1 when empty; staged gems
    /// never set it, so it tells held gems apart from staged ones.
    /// </summary>
    private int[] EWGid = new int[4] { -1, -1, -1, -1 };
    public UILabel Label2;
    /// <summary>
    /// Backpack cell index picked last through getGemClickNum; UseGem stages this cell.
    /// </summary>
    private int currentGemPosBack;
    private bool FirstLoadEquip = true;                                           //第一次加载装备
    /// <summary>
    /// Per socket, the backpack cell index of a staged gem, or -1; UpLoadGem uses it to give the
    /// cell back its collider.
    /// </summary>
    private int[] rabbetCount = new int[4] { -1, -1, -1, -1 };                     //挂载宝石类

    /// <summary>
    /// Holds the backpack item position per socket, or -1 when nothing is staged there;
    /// CheckGemInEquip resets all four to -1.
    /// </summary>
    private int[] currentInlayPos = new int[4];                                   //当前准备镶嵌位置
    private int[] allgemPos = new int[10];
    /// <summary>
    /// Slot index to the item position value sent to the server with inlay and destroy requests.
    /// </summary>
    private int[] allEquipPos = new int[12];
    private int equipNum;
    /// <summary>
    /// -1 until a row is selected; each selection method sets its fixed slot number here.
    /// </summary>
    private int currentEquipIndex = -1;                                           //当前选中装备
    private bool isClickIntro = false;                                            //是否点击介绍按钮
    /// <summary>
    /// Socket number 1 to 4 chosen by GemOff1 to GemOff4; UpLoadGem subtracts 1 to index the socket
    /// arrays, and Yes_Click maps it to a request code.
    /// </summary>
    private int currentGemPos;
    /// <summary>
    /// Type ID whose details are shown, looked up again by Update_GemIcon.
    /// </summary>
    private int currentID;
    private bool isShowEffect = false;                                            //是否显示特效
    private bool isEffect1 = false;                                               //5级特效
    private bool isEffect2 = false;                                               //6级特效
    private bool isEffect3 = false;                                               //7级特效
    private bool isShowItem = false;
    /// <summary>
    /// Mouse releases counted since the effect text opened; the second closes it.
    /// </summary>
    private int EffectCount = 0;
    private int EffectCount1 = 0;
    private int EffectCount2 = 0;
    private int EffectCount3 = 0;
    /// <summary>
    /// Mouse releases counted while the item panel is open; the second one not taken by the panel
    /// closes it.
    /// </summary>
    private int ShowItemCount = 0;
    private float EffectTime = 0;
    private float EffectTime1 = 0f;
    private float EffectTime2 = 0f;
    private float EffectTime3 = 0f;
    private float offsetY;
    private float originY;
    private Transform TopAnchor;
    private UITexture showTex;
	// Use this for initialization
	void Start () {
        uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        TopAnchor = GameObject.Find("TopAnchor").transform;
        ShowPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
        bg.SetActive(false);               

        isEffect1 = false;
        isEffect2 = false;
        isEffect3 = false;
        isClickIntro = false;
        isShowEffect = false;
        isShowItem = false;
        Introduce.SetActive(false);
        cursor.SetActive(false);

        TakeOffPanel.SetActive(false);
        introducePanel.SetActive(false);
        // The grid is built first because loading equipment on the first pass selects a row
        // through SendMessage, and that selection switches on colliders of the grid cells.
        GetResourceOfGemStoneInlay();

        LoadEquipOfGemStoneInlay();
    }

    public void Clear()
    {
        // Destroys every grid cell and empties the parallel lists and the icon maps, so the next
        // build starts with no stale cells.
        for (int i = 0; i < gemObject.Count; i++)
        {
            Destroy(gemObject[i]);
        }
        gemObject.Clear();
        geminback.Clear();
        ItemArr.Clear();
        ItemItArr.Clear();
    }

    void FixedUpdate()
    {
        //五级特效
        if (isEffect1)
        {
            // Time.deltaTime read inside FixedUpdate gives the fixed step, so each frame change
            // waits for about 0.2 s of fixed ticks.
            EffectTime1 += Time.deltaTime;
            if (EffectTime1 >= 0.2f)
            {
                EffectTime1 = 0;
                // The counter goes 1, 2, 3 and then resets to 0, so the shown names loop
                // guang_a_1, guang_a_2, guang_a_3.
                EffectCount1++;
                Effect[0].spriteName = "guang_a_" + EffectCount1;
                if (EffectCount1 >= 3)
                {
                    EffectCount1 = 0;
                }
            }
        }

        //六级特效
        if (isEffect2)
        {
            // Same loop as the first effect, driving Effect[1] with its own timer and counter.
            EffectTime2 += Time.deltaTime;
            if (EffectTime2 >= 0.2f)
            {
                EffectTime2 = 0;
                EffectCount2++;
                Effect[1].spriteName = "guang_a_" + EffectCount2;
                if (EffectCount2 >= 3)
                {
                    EffectCount2 = 0;
                }
            }
        }

        //七级特效
        if (isEffect3)
        {
            // Same loop again for Effect[2]; the three run separately, and CheckGemInEquip sets
            // them back to guang_b when it clears the flags.
            EffectTime3 += Time.deltaTime;
            if (EffectTime3 >= 0.2f)
            {
                EffectTime3 = 0;
                EffectCount3++;
                Effect[2].spriteName = "guang_a_" + EffectCount3;
                if (EffectCount3 >= 3)
                {
                    EffectCount3 = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // introducePanel follows the tip panel's active state every frame, so SetActive calls on
        // it elsewhere hold only until the next Update.
        if (uiMsgRec.itemTipPanel.gameObject.activeSelf)
        {
            introducePanel.SetActive(true);
        }
        else
        {
            introducePanel.SetActive(false);
        }
        #region 显示装备
        if (ShowItemPanel != null && showpanel != null && isShowItem)
        {
            if (Input.GetMouseButtonUp(0) && !showpanel.isClickPanel && uiMsgRec != null && uiMsgRec.smelterTipsPanel == null)
            {
                // The first release only advances the count; the second release, if the panel did
                // not take it, destroys the panel and clears every reference to it.
                ShowItemCount++;
                if (ShowItemCount > 1)
                {
                    ShowItemCount = 0;
                    Destroy(ShowItemPanel);
                    ShowItemPanel = null;
                    showTex = null;
                    showpanel = null;
                    isShowItem = false;
                    introducePanel.SetActive(false);
                }
            }
            else if (showpanel.isClosePanel)
            {
                ShowItemCount = 0;
                Destroy(ShowItemPanel);
                ShowItemPanel = null;
                showTex = null;
                showpanel = null;
                isShowItem = false;
                introducePanel.SetActive(false);
            }
            else if (showpanel.isClickPanel && showpanel != null)
            {
                // Clears the panel's flag so the next release outside the panel is counted.
                showpanel.isClickPanel = false;
            }
        }
        #endregion
        #region 属性说明
        if (isShowEffect && Input.GetMouseButtonUp(0))
        {
            // Works like the item panel: the first release after Effect*_Click only counts, and
            // the second hides bg and resets the count.
            EffectCount++;
            if (EffectCount > 1)
            {
                isShowEffect = false;
                bg.SetActive(false);
                EffectCount = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Rebuilds both the gem grid and the equipment list, then fills the sockets again for the
    /// current selection, because the reload replaces the gemStone arrays with fresh values.
    /// </summary>
    public void RefreshItem()
    {
        GetResourceOfGemStoneInlay();
        LoadEquipOfGemStoneInlay();
        if (currentEquipIndex != -1)
        {
            // FirstLoadEquip is already false here, so the reload does not select a row; this call
            // restores the socket view by hand.
            CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex], gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        }
    }


    /// <summary>
    /// Called with the url of an icon; every equipped item whose icon path matches gets its texture
    /// loaded again and set on its row through ItemArr.
    /// </summary>
    public void Update_RoleIcon(string url)
    {
        Texture2D Tmptex = new Texture2D(1, 1);
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            string Str = "";
            lock (Global.mInterClient.mItemDesp2)
            {
                // Item definitions are shared with other code, so the lookup runs under the same
                // lock that the loaders use.
                Str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemItArr[i].mTypeID].mIconID);
            }
            string strurl = "data/i/" + Str + ".jpg";
            if (strurl == url)
            {
                {
                    // The second argument matches the one used when the equipment list was first
                    // loaded.
                    byte[] iconData = Global.netload.LoadData(strurl, 288);

                    if (iconData != null)
                    {

                        Tmptex = Global.byte2texture(iconData);
                        if (Tmptex != null)
                        {
                            Material myMaterial = new Material(Item_Shader);
                            myMaterial.mainTexture = Tmptex;
                            ItemArr[ItemItArr[i].mPosition].material = myMaterial;
                            Tmptex = null;
                            myMaterial = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载装备界面资源
    /// </summary>
    private void LoadEquipOfGemStoneInlay()
    {
        // Resets the display first: row textures, labels and the big preview are cleared and every
        // row is shown, so rows with no item can be hidden after the scan.
        Texture2D Tmptex = new Texture2D(1, 1);
        string strurl;
        bool isExistEquip = false;
        bool isWuqi = false;
        equipNum = 0;
        // Placeholder; each matching case points curEquip at the next free display row.
        UITexture curEquip = new UITexture();
        ItemArr.Clear();
        ItemItArr.Clear();
        // New arrays each load, so a slot with no item reads 0 in all four sockets.
        gemStone1 = new int[12];
        gemStone2 = new int[12];
        gemStone3 = new int[12];
        gemStone4 = new int[12];
        currentEquip.shader = null;
        currentEquip.mainTexture = null;
        currentEquip.material = null;
        for (int i = 0; i < equipTex.Length; i++)
        {
            equipLab[i].transform.parent.gameObject.SetActive(true);
            equipTex[i].shader = null;
            equipTex[i].mainTexture = null;
            equipTex[i].material = null;
            equipLab[i].text = string.Empty;
        }

        lock (Global.mInterClient.mItemDesp2)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                // Each item position selects a fixed slot; rows are handed out in the order items
                // are found, so for example if the item at -14 is found first it takes row 0 while
                // its gem data goes to slot 1.
                foreach (InterMsg.InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    isExistEquip = false;
                    isWuqi = false;
                    switch (it.mPosition)
                    {
                        case -4:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            // For these two slots a name containing "·" gets a line break and
                            // indent after the dot so it fits the row.
                            if (equipLab[equipNum].text.Contains("·"))
                            {
                                equipLab[equipNum].text = equipLab[equipNum].text.Replace("·", "·\n       ");
                            }
                            equipButton[equipNum].functionName = "wuqi";
                            gemStone1[0] = it.mStone1;
                            gemStone2[0] = it.mStone2;
                            gemStone3[0] = it.mStone3;
                            gemStone4[0] = it.mStone4;
                            equipPos[0] = equipNum;
                            allEquipPos[0] = it.mPosition;
                            equipNum++;
                            break;
                        case -6:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            if (equipLab[equipNum].text.Contains("·"))
                            {
                                equipLab[equipNum].text = equipLab[equipNum].text.Replace("·", "·\n       ");
                            }
                            equipButton[equipNum].functionName = "yifu";
                            gemStone1[2] = it.mStone1;
                            gemStone2[2] = it.mStone2;
                            gemStone3[2] = it.mStone3;
                            gemStone4[2] = it.mStone4;
                            equipPos[2] = equipNum;
                            allEquipPos[2] = it.mPosition;
                            equipNum++;
                            break;
                        case -8:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "maozi";
                            gemStone1[11] = it.mStone1;
                            gemStone2[11] = it.mStone2;
                            gemStone3[11] = it.mStone3;
                            gemStone4[11] = it.mStone4;
                            equipPos[11] = equipNum;
                            allEquipPos[11] = it.mPosition;
                            equipNum++;
                            break;
                        case -10:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "zuojiezhi";
                            gemStone1[3] = it.mStone1;
                            gemStone2[3] = it.mStone2;
                            gemStone3[3] = it.mStone3;
                            gemStone4[3] = it.mStone4;
                            equipPos[3] = equipNum;
                            allEquipPos[3] = it.mPosition;
                            equipNum++;
                            break;
                        case -11:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "youjiezhi";
                            gemStone1[4] = it.mStone1;
                            gemStone2[4] = it.mStone2;
                            gemStone3[4] = it.mStone3;
                            gemStone4[4] = it.mStone4;
                            equipPos[4] = equipNum;
                            allEquipPos[4] = it.mPosition;
                            equipNum++;
                            break;
                        case -12:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "zuoshou";
                            gemStone1[5] = it.mStone1;
                            gemStone2[5] = it.mStone2;
                            gemStone3[5] = it.mStone3;
                            gemStone4[5] = it.mStone4;
                            equipPos[5] = equipNum;
                            allEquipPos[5] = it.mPosition;
                            equipNum++;
                            break;
                        case -13:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "youshou";
                            gemStone1[6] = it.mStone1;
                            gemStone2[6] = it.mStone2;
                            gemStone3[6] = it.mStone3;
                            gemStone4[6] = it.mStone4;
                            equipPos[6] = equipNum;
                            allEquipPos[6] = it.mPosition;
                            equipNum++;
                            break;
                        case -14:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "xianglian";
                            gemStone1[1] = it.mStone1;
                            gemStone2[1] = it.mStone2;
                            gemStone3[1] = it.mStone3;
                            gemStone4[1] = it.mStone4;
                            equipPos[1] = equipNum;
                            allEquipPos[1] = it.mPosition;
                            equipNum++;
                            break;
                        // Position -16 is skipped, and slot 7 has no case in this switch, so that
                        // slot's gem values stay 0.
                        case -16:
                            break;
                        case -18:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "yaodai";
                            gemStone1[8] = it.mStone1;
                            gemStone2[8] = it.mStone2;
                            gemStone3[8] = it.mStone3;
                            gemStone4[8] = it.mStone4;
                            equipPos[8] = equipNum;
                            allEquipPos[8] = it.mPosition;
                            equipNum++;
                            break;
                        case -20:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "xiezi";
                            gemStone1[9] = it.mStone1;
                            gemStone2[9] = it.mStone2;
                            gemStone3[9] = it.mStone3;
                            gemStone4[9] = it.mStone4;
                            equipPos[9] = equipNum;
                            allEquipPos[9] = it.mPosition;
                            equipNum++;
                            break;
                        case -22:
                            isExistEquip = true;
                            curEquip = equipTex[equipNum];
                            equipLab[equipNum].text = Global.mInterClient.mItemDesp2[it.mTypeID].mName;
                            equipButton[equipNum].functionName = "baoshi";
                            gemStone1[10] = it.mStone1;
                            gemStone2[10] = it.mStone2;
                            gemStone3[10] = it.mStone3;
                            gemStone4[10] = it.mStone4;
                            equipPos[10] = equipNum;
                            allEquipPos[10] = it.mPosition;
                            equipNum++;
                            break;
                        default:
                            break;
                    }
                    // For each matched item, the icon is loaded onto its row, and the item is
                    // recorded for later icon updates.
                    if (isExistEquip)
                    {
                        string str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
                        strurl = "data/i/" + str + ".jpg";
                        // A null result leaves the row without an icon until Update_RoleIcon
                        // receives this url.
                        byte[] iconData = Global.netload.LoadData(strurl, 288);

                        if (iconData != null)
                        {
                            Tmptex = Global.byte2texture(iconData);
                            if (Tmptex != null)
                            {
                                Material myMaterial = new Material(Item_Shader);
                                myMaterial.mainTexture = Tmptex;
                                curEquip.material = myMaterial;
                                // isWuqi is set to false for each item and no case sets it true,
                                // so this scale step does not run.
                                if (isWuqi)
                                {
                                    curEquip.gameObject.transform.localScale = new Vector3(Tmptex.width, Tmptex.height, 1);
                                }
                                Tmptex = null;
                                myMaterial = null;
                            }
                        }
                        curEquip.gameObject.SetActive(true);

                        ItemItArr.Add(it);
                        ItemArr[it.mPosition] = curEquip;
                    }
                }
            }
        }

        // Rows that received no name during the scan are hidden.
        for (int i = 0; i < equipLab.Length; i++)
        {
            if (equipLab[i].text == string.Empty)
            {
                equipLab[i].transform.parent.gameObject.SetActive(false);
            }
        }
        curEquip = null;

        // On the first load only, the first button in array order whose functionName is not empty
        // gets its method sent to its target, selecting that row.
        if (FirstLoadEquip)                                                                                    //第一次加载
        {
            FirstLoadEquip = false;
            bool isFirst = true;
            for (int i = 0; i < equipButton.Length; i++)
            {
                if (isFirst && equipButton[i].functionName != string.Empty)
                {
                    isFirst = false;
                    if (equipButton[i].gameObject.GetComponent<UIButtonMessage>().target != null)
                    {
                        equipButton[i].gameObject.GetComponent<UIButtonMessage>().target.SendMessage(equipButton[i].functionName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载背包中的宝石
    /// </summary>
    private void GetResourceOfGemStoneInlay()
    {
        // Removes the previous grid before building a new one, so repeated calls do not stack
        // cells.
        Texture2D Tmptex = new Texture2D(1, 1);
        string Str;
        string strurl;

        if (gemObject.Count > 0)
        {
            for (int i = 0; i < gemObject.Count; i++)
            {
                Destroy(gemObject[i]);
            }
            gemObject.Clear();
            geminback.Clear();
        }

        GameObject cloneChild = null;
        // Ten cells are always made, five per row: x = 109 * (i % 5), y = -90 * (i / 5), so cell 7
        // sits at (218, -90).
        for (int i = 0; i < 10; i++)
        {
            cloneChild = Instantiate(gemPref) as GameObject;
            cloneChild.transform.parent = KeXiangqianBs.transform;
            cloneChild.transform.localScale = Vector3.one;
            cloneChild.transform.localPosition = new Vector3(109 * (i % 5), -90 * (i / 5), -1);
            GemInBack gemInback = cloneChild.GetComponent<GemInBack>();
            gemInback.dpc.draggablePanel = dragpanel;
            geminback.Add(gemInback);
            gemObject.Add(cloneChild);
        }

        cloneChild = null;
        int gemNum = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                // Only gem items in backpack positions from 0 up to the role item limit are
                // listed; type 139000 is left out, and gemNum above 50 stops the listing.
                if (it.mPosition >= 0 && it.mPosition < (int)RoleItemLimit.TOTAL_ROLE_ITEM_NUM && gemNum <= 50 && InterMsg.InterItemDef.IsGemStone(it.mTypeID) && it.mTypeID != 139000)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        InterMsg.InterItemDef itemDesp = Global.mInterClient.mItemDesp2[it.mTypeID];
                        // The first ten gems reuse the placeholders; later ones get new cells on
                        // the same grid, so gem 12 lands at (218, -180).
                        if (gemNum < 10)
                        {
                            geminback[gemNum].gemId = it.mTypeID;
                            geminback[gemNum].gemIcon = itemDesp.mIconID;
                            geminback[gemNum].gemPos = it.mPosition;
                            geminback[gemNum].position = gemNum;
                            geminback[gemNum].Num.text = it.mZipNum.ToString();
                        }
                        else
                        {
                            cloneChild = Instantiate(gemPref) as GameObject;
                            cloneChild.transform.parent = KeXiangqianBs.transform;
                            cloneChild.transform.localScale = Vector3.one;
                            cloneChild.transform.localPosition = new Vector3(109 * (gemNum % 5), -90 * (gemNum / 5), -1);
                            GemInBack gemInback = cloneChild.GetComponent<GemInBack>();
                            gemInback.gemId = it.mTypeID;
                            gemInback.gemPos = it.mPosition;
                            gemInback.gemIcon = itemDesp.mIconID;
                            gemInback.position = gemNum;
                            gemInback.dpc.draggablePanel = dragpanel;
                            gemInback.Num.text = it.mZipNum.ToString();
                            gemObject.Add(cloneChild);
                            geminback.Add(gemInback);
                        }

                        Str = ToolsID2String.tran(geminback[gemNum].gemIcon);
                        strurl = "data/i/" + Str + ".jpg";
                        // A null result leaves the cell blank until Update_InlayGem receives this
                        // url.
                        byte[] iconData = Global.netload.LoadData(strurl, 1044);
                        if (iconData != null)
                        {
                            Tmptex = Global.byte2texture(iconData);
                            if (Tmptex != null)
                            {
                                Material myMaterial = new Material(Item_Shader);
                                myMaterial.mainTexture = Tmptex;
                                geminback[gemNum].gemSp.material = myMaterial;
                                Tmptex = null;
                                myMaterial = null;
                            }
                        }
                        gemNum++;
                    }
                }
            }
        }

        // Placeholders beyond the gems found lose their colliders so empty cells can't be dragged
        // or clicked.
        if (gemNum < 10)                                                                                        //前面几个为空时，将剩余的置空
        {
            for (int i = gemNum; i < 10; i++)
            {
                gemObject[i].collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// 更新宝石icon 和装备上镶嵌的宝石位置上的icon
    /// </summary>
    /// <param name="url"></param>
    public void Update_InlayGem(string url)
    {
        // Called with an icon url; it refills any backpack cell and any socket texture whose icon
        // path matches.
        Texture2D Tmptex = new Texture2D(1, 1);
        string Str;
        string strurl;
        for (int i = 0; i < geminback.Count; i++)
        {
            Str = ToolsID2String.tran(geminback[i].gemIcon);
            strurl = "data/i/" + Str + ".jpg";
            if (strurl == url)
            {
                byte[] iconData = Global.netload.LoadData(strurl,
                    1044);

                if (iconData != null)
                {
                    Tmptex = Global.byte2texture(iconData);
                    if (Tmptex != null)
                    {
                        Material myMaterial = new Material(Item_Shader);
                        myMaterial.mainTexture = Tmptex;
                        geminback[i].gemSp.material = myMaterial;
                        Tmptex = null;
                        myMaterial = null;
                    }
                }
            }
        }

        // EWGid holds icon IDs, set by getGemTexture, with -1 for empty sockets, so the > 0 test
        // skips them.
        for (int i = 0; i < EWGid.Length; i++)                                                                                //装备选项中的相应icon
        {
            if (EWGid[i] > 0)
            {
                Str = ToolsID2String.tran(EWGid[i]);
                strurl = "data/i/" + Str + ".jpg";
                if (strurl == url)
                {
                    byte[] iconData = Global.netload.LoadData(strurl,
                        1044);

                    if (iconData != null)
                    {
                        Tmptex = Global.byte2texture(iconData);
                        if (Tmptex != null)
                        {
                            Material myMaterial = new Material(Item_Shader);
                            myMaterial.mainTexture = Tmptex;
                            EWGtex[i].material = myMaterial;
                            Tmptex = null;
                            myMaterial = null;
                        }
                    }
                }
            }
        }
    }

    //---------------------------
    public int GetLastInt(int num)
    {
        // Returns the last decimal digit: 130045 gives 5; for a negative value the last character
        // is still a digit, so -12 gives 2.
        string numStr = num.ToString();
        numStr = numStr.Substring(numStr.Length - 1);
        int result;
        int.TryParse(numStr, out result);
        return result;
    }

    /// <summary>
    /// Searches all item definitions for typeId, records its icon ID in EWGid[socket] and loads the
    /// icon onto texture; if no definition matches, both stay cleared.
    /// </summary>
    private void getGemTexture(UITexture texture, int typeId, int socket)                            //使用已有贴图
    {
        Texture2D tmptex = new Texture2D(1, 1);
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterMsg.InterItemDef idf in Global.mInterClient.mItemDesp2.Values)
            {
                if (idf.mTypeID == typeId)
                {
                    EWGid[socket] = idf.mIconID;
                    string Str = ToolsID2String.tran(idf.mIconID);
                    string strurl = "data/i/" + Str + ".jpg";
                    byte[] iconData = Global.netload.LoadData(strurl, 1044);
                    if (iconData != null)
                    {
                        tmptex = Global.byte2texture(iconData);
                        if (tmptex != null)
                        {
                            Material myMaterial = new Material(Item_Shader);
                            myMaterial.mainTexture = tmptex;
                            texture.material = myMaterial;
                            tmptex = null;
                            myMaterial = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    ///检测宝石属性
    /// </summary>
    private void CheckGemInEquip(int slot, int gem1, int gem2, int gem3, int gem4)
    {
        #region 特效
        // Selecting an item drops any staged gems, since every socket is cleared and filled again
        // from the item's own gems below.
        for (int i = 0; i < currentInlayPos.Length; i++)
        {
            currentInlayPos[i] = -1;
        }
        isEffect1 = false;
        isEffect2 = false;
        isEffect3 = false;
        for (int i = 0; i < Effect.Length; i++)
        {
            Effect[i].spriteName = "guang_b";
        }
        // The three glow levels are nested: all four sockets must hold a gem of 130000 or more
        // with last digit at least 4, then at least 5, then at least 6; for example last digits 5,
        // 5, 5, 5 turn on the first two only.
        if (gem1 >= 130000 && gem2 >= 130000 && gem3 >= 130000 && gem4 >= 130000 && GetLastInt(gem1) >= 4 && GetLastInt(gem2) >= 4 && GetLastInt(gem3) >= 4 && GetLastInt(gem4) >= 4)
        {
            isEffect1 = true;
            if (GetLastInt(gem1) >= 5 && GetLastInt(gem2) >= 5 && GetLastInt(gem3) >= 5 && GetLastInt(gem4) >= 5)
            {
                isEffect2 = true;
                if (GetLastInt(gem1) >= 6 && GetLastInt(gem2) >= 6 && GetLastInt(gem3) >= 6 && GetLastInt(gem4) >= 6)
                {
                    isEffect3 = true;
                }
            }
        }
        #endregion
        // The preview reuses the selected row's material, looked up through equipPos since rows
        // and slots differ.
        currentEquip.material = equipTex[equipPos[slot]].material;
        for (int i = 0; i < geminback.Count; i++)                                                                       //背包中的宝石可以被拖动
        {
            // Every cell holding a gem becomes draggable again, undoing collider changes made
            // while gems were staged.
            if (geminback[i].gemId != 0 && geminback[i].gemIcon != 0)
            {
                geminback[i].boxCollider.enabled = true;
            }
        }
        for (int i = 0; i < EWGtex.Length; i++)                                                                          //清空选择宝石的状态
        {
            EWGtex[i].material = null;
            EWGid[i] = -1;
        }
        // Held gems are shown by type ID; getGemTexture also records their icon IDs, which UseGem
        // later checks for matching kinds.
        if (gem1 > 0)                                                                                               //装备上存在宝石时,选项位对应处的背景换成相应的icon
        {
            getGemTexture(EWGtex[0], gem1, 0);
        }
        if (gem2 > 0)
        {
            getGemTexture(EWGtex[1], gem2, 1);
        }
        if (gem3 > 0)
        {
            getGemTexture(EWGtex[2], gem3, 2);
        }
        if (gem4 > 0)
        {
            getGemTexture(EWGtex[3], gem4, 3);
        }
    }

    /// <summary>
    /// UseGem
    /// </summary>
    private void UseGem()
    {
        #region 关闭物品浮动菜单
        // An open smelter tips panel makes this close the item panel before staging.
        if (uiMsgRec != null && uiMsgRec.smelterTipsPanel != null)
        {
            Destroy(ShowItemPanel);
            ShowItemPanel = null;
            showTex = null;
            showpanel = null;
            isShowItem = false;
            introducePanel.SetActive(false);
        }
        #endregion
        if (currentEquipIndex >= 0)
        {
            int filledCount = 0;
            bool hasSameKind = false;
            // Counts only gems already on the item, since staged ones leave EWGid at -1; the same
            // pass compares icon IDs divided by 100, so icons 1234 and 1299 count as the same
            // kind.
            for (int i = 0; i < EWGtex.Length; i++)
            {
                if (EWGtex[i].material != null && EWGid[i] > 0)
                {
                    if (EWGid[i] / 100 == geminback[currentGemPosBack].gemIcon / 100)
                    {
                        hasSameKind = true;
                    }
                    filledCount++;
                }
            }
            if (filledCount == 4)
            {
                Global.Alert("无法鑲嵌更多的宝石！");
                return;
            }
            #region
            if (hasSameKind)
            {
                Global.Alert("无法鑲嵌相同屬性的宝石！");
                return;
            }
            #endregion
            // Stages the chosen cell into the first empty socket and turns off its collider so it
            // can't be staged twice; if all four sockets show textures, nothing happens.
            for (int i = 0; i < EWGtex.Length; i++)
            {
                if (EWGtex[i].material == null)
                {
                    EWGtex[i].material = geminback[currentGemPosBack].gemSp.material;
                    geminback[currentGemPosBack].boxCollider.enabled = false;
                    rabbetCount[i] = currentGemPosBack;
                    currentInlayPos[i] = geminback[currentGemPosBack].gemPos;
                    break;
                }
            }
        }
        else
        {
            Global.Alert("请先选择需要镶嵌的装备！！");
        }
    }

    /// <summary>
    /// 显示宝石详细信息
    /// </summary>
    /// <param name="isButtom">判断是卸载的还是镶嵌的</param>
    /// <param name="count"></param>
    private void ShowGemDetail(bool isButtom, int count)
    {
        if (isButtom)
        {
            // A backpack call passes a cell index and checks that cell's gem ID; a socket call
            // passes the type ID itself. Values below 10000, such as an empty cell's 0, show
            // nothing.
            if (geminback[count].gemId < 10000)
            {
                return;
            }
        }
        else
        {
            if (count < 10000)
            {
                return;
            }
        }
        ShowItemCount = 0;
        introducePanel.SetActive(true);
        // Shows the matching action label and records the type ID for Update_GemIcon.
        if (isButtom)
        {
            ShowSp[0].SetActive(true);
            ShowSp[1].SetActive(false);
            Label2.text = "放    入";
            currentID = geminback[count].gemId;
        }
        else
        {
            ShowSp[0].SetActive(false);
            ShowSp[1].SetActive(true);
            Label2.text = "卸    下";
            currentID = count;
        }

        Texture2D Tmptex = new Texture2D(1, 1);
        string strurl;
        Material myMaterial = new Material(Item_Shader);
        lock (Global.mInterClient.mItemDesp2)
        {
            InterMsg.InterItemDef itemDesp = Global.mInterClient.mItemDesp2[currentID];
            string Str = ToolsID2String.tran(itemDesp.mIconID);
            strurl = "data/i/" + Str + ".jpg";
            byte[] iconData = Global.netload.LoadData(strurl, 1030);
            if (iconData != null)
            {
                Tmptex = Global.byte2texture(iconData);
                if (Tmptex != null)
                {
                    myMaterial.mainTexture = Tmptex;
                }
            }
            // The tip text comes from ShowItemTips, keyed by the item's name.
            if (uiMsgRec != null)
            {
                uiMsgRec._xmlDataParse.ShowItemTips(itemDesp.mName);
            }
        }
        Tmptex = null;
        myMaterial = null;
    }

    public void Update_GemIcon(string url)                                                       //更新详细信息icon
    {
        Texture2D Tmptex = new Texture2D(1, 1);
        string strurl;
        string Str;
        lock (Global.mInterClient.mItemDesp2)
        {
            Str = ToolsID2String.tran(Global.mInterClient.mItemDesp2[currentID].mIconID);
        }
        strurl = "data/i/" + Str + ".jpg";
        // Applies only when the url is the shown gem's icon and a detail texture exists.
        if (strurl == url && showTex != null)
        {
            byte[] iconData = Global.netload.LoadData(strurl, 1030);
            if (iconData != null)
            {
                Tmptex = Global.byte2texture(iconData);
                if (Tmptex != null)
                {
                    Material myMaterial = new Material(Item_Shader);
                    myMaterial.mainTexture = Tmptex;
                    showTex.material = myMaterial;
                    Tmptex = null;
                    myMaterial = null;
                }
            }
        }
    }

    /// <summary>
    /// 行文本标签替换
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private string TipStringHander(string desp)
    {
        // Turns HTML-like markup into label color codes: "<font color='#ff0000'>A</font>" becomes
        // "[ff0000'>A</font>", then "[ff0000]A</font>", then "[ff0000]A".
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            // Any other "'>" in the text also becomes "]".
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Finally each key of coordinate.I_Color is replaced with its mapped value.
            foreach (string key in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(key, coordinate.I_Color[key]);
            }
        }
        return desp;
    }

    /// <summary>
    /// 上传宝石
    /// </summary>
    private void UpLoadGem()
    {
        // currentGemPos is 1 to 4 as set by GemOff1 to GemOff4, so pos is the socket index 0 to 3.
        int pos = currentGemPos - 1;
        if (currentEquipIndex >= 0)
        {
            // A gem already on the item is removed by sending a destroy request through Yes_Click;
            // a staged gem only has its socket texture cleared.
            if (pos == 0)
            {
                if (gemStone1[currentEquipIndex] > 0)
                {
                    Yes_Click();          //发送摧毁消息
                }
                else
                {
                    EWGtex[0].material = null;
                }
            }
            if (pos == 1)
            {
                if (gemStone2[currentEquipIndex] > 0)
                {
                    Yes_Click();          //发送摧毁消息
                }
                else
                {
                    EWGtex[1].material = null;
                }
            }
            if (pos == 2)
            {
                if (gemStone3[currentEquipIndex] > 0)
                {
                    Yes_Click();          //发送摧毁消息
                }
                else
                {
                    EWGtex[2].material = null;
                }
            }
            if (pos == 3)
            {
                if (gemStone4[currentEquipIndex] > 0)
                {
                    Yes_Click();          //发送摧毁消息
                }
                else
                {
                    EWGtex[3].material = null;
                }
            }
            // If a backpack cell was staged in this socket, its collider is switched back on and
            // the socket's staging record is cleared.
            if (rabbetCount[pos] >= 0)
            {
                geminback[rabbetCount[pos]].boxCollider.enabled = true;
                rabbetCount[pos] = -1;
                currentInlayPos[pos] = -1;
            }
        }
    }

    private void IntroduceButton()
    {
        // Each call flips the intro panel; Introduce_Click always closes it.
        isClickIntro = !isClickIntro;
        if (isClickIntro)
        {
            Introduce.SetActive(true);
        }
        else
        {
            Introduce.SetActive(false);
        }
    }

    /// <summary>
    /// 详细介绍
    /// </summary>
    private void Introduce_Click()
    {
        isClickIntro = false;
        Introduce.SetActive(false);
    }

    /// <summary>
    /// 是否为同类型宝石
    /// 不能是1.2.3类型宝石
    /// </summary>
    /// <param name="curPos"></param>
    /// <returns>false when the gem at curPos conflicts; the message has then been sent</returns>
    private bool CheckGemType(int curPos)
    {
        // Finds the backpack item at curPos and takes its kind as (typeID - 130000) / 10, so
        // 130045 gives 4 and conflicts with a held gem 130043; an empty held socket gives -13000
        // and a staged position of -1 matches no item, so both pass.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (item.mPosition >= 0 && item.mPosition < 100 && item.mPosition == curPos)
                {

                    int curType = (item.mTypeID - 130000) / 10;
                    if (((gemStone1[currentEquipIndex] - 130000) / 10 == curType ||
                        (gemStone2[currentEquipIndex] - 130000) / 10 == curType ||
                        (gemStone3[currentEquipIndex] - 130000) / 10 == curType ||
                        (gemStone4[currentEquipIndex] - 130000) / 10 == curType))
                    {
                        InterSource.Msgparam param = new InterSource.Msgparam();
                        param.msgType = 4872;
                        param.param = "此装备已镶嵌同类型的宝石，镶嵌失败！";
                        Global.mUIReceive.SendMessage("uiToui", param);
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 宝石镶嵌
    /// </summary>
    private void GemStoneInlay_Click()
    {
        // Three outcomes: no selection, at least one staged gem, or nothing staged.
        if (currentEquipIndex == -1)
        {
            InterSource.Msgparam param = new InterSource.Msgparam();
            param.msgType = 4872;
            param.param = "没有需要镶嵌的装备，镶嵌失败！";
            Global.mUIReceive.SendMessage("uiToui", param);
        }
        else if ((EWGtex[0].material != null && gemStone1[currentEquipIndex] == 0) ||
            (EWGtex[1].material != null && gemStone2[currentEquipIndex] == 0) ||
            (EWGtex[2].material != null && gemStone3[currentEquipIndex] == 0) ||
            (EWGtex[3].material != null && gemStone4[currentEquipIndex] == 0))
        {
            // A gem of a kind the equipment already holds stops the request; CheckGemType has
            // told the player.
            for (int i = 0; i < currentInlayPos.Length; i++)
            {
                if (!CheckGemType(currentInlayPos[i]))
                {
                    return;
                }
            }
            // Sends all four staged positions, -1 for sockets with nothing staged, with the item
            // position of the selected slot.
            Global.mInterClient.DoGemStoneInlay(currentInlayPos[0], currentInlayPos[1], currentInlayPos[2], currentInlayPos[3], allEquipPos[currentEquipIndex]);
        }
        else
        {
            InterSource.Msgparam param = new InterSource.Msgparam();
            param.msgType = 4872;
            param.param = "没有宝石，镶嵌失败！";
            Global.mUIReceive.SendMessage("uiToui", param);
        }
    }

    /// <summary>
    /// 拿下宝石
    /// </summary>
    private void GemOff1()
    {
        // Records socket 1 and shows details only when that socket shows a gem: a held gem is
        // identified by its type ID, a staged one through its backpack cell in rabbetCount.
        if(EWGtex.Length <= 0)
        {
            return;
        }
        currentGemPos = 1;
        if (currentEquipIndex >= 0 && EWGtex[0].material != null)
        {
            if (gemStone1[currentEquipIndex] > 10000)
            {
                ShowGemDetail(false, gemStone1[currentEquipIndex]);
            }
            else
            {
                ShowGemDetail(false, geminback[rabbetCount[0]].gemId);
            }
        }
    }

    /// <summary>
    /// Same as GemOff1 for socket 2.
    /// </summary>
    private void GemOff2()
    {
        if (EWGtex.Length <= 0)
        {
            return;
        }
        currentGemPos = 2;
        if (currentEquipIndex >= 0 && EWGtex[1].material != null)
        {
            if (gemStone2[currentEquipIndex] > 10000)
            {
                ShowGemDetail(false, gemStone2[currentEquipIndex]);
            }
            else
            {
                ShowGemDetail(false, geminback[rabbetCount[1]].gemId);
            }
        }
    }

    /// <summary>
    /// Same as GemOff1 for socket 3.
    /// </summary>
    private void GemOff3()
    {
        if (EWGtex.Length <= 0)
        {
            return;
        }
        currentGemPos = 3;
        if (currentEquipIndex >= 0 && EWGtex[2].material != null)
        {
            if (gemStone3[currentEquipIndex] > 10000)
            {
                ShowGemDetail(false, gemStone3[currentEquipIndex]);
            }
            else
            {
                ShowGemDetail(false, geminback[rabbetCount[2]].gemId);
            }
        }
    }

    /// <summary>
    /// Same as GemOff1 for socket 4.
    /// </summary>
    private void GemOff4()
    {
        if (EWGtex.Length <= 0)
        {
            return;
        }
        currentGemPos = 4;
        if (currentEquipIndex >= 0 && EWGtex[3].material != null)
        {
            if (gemStone4[currentEquipIndex] > 10000)
            {
                ShowGemDetail(false, gemStone4[currentEquipIndex]);
            }
            else
            {
                ShowGemDetail(false, geminback[rabbetCount[3]].gemId);
            }
        }
    }
    #region 装备列表背景
    /// <summary>
    /// Row selection methods are called by name through SendMessage; each sets its fixed slot,
    /// reloads the sockets and moves the cursor to the height of that slot's display row.
    /// </summary>
    private void wuqi()
    {
        currentEquipIndex = 0;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 1; same steps as wuqi.
    /// </summary>
    private void xianglian()
    {
        currentEquipIndex = 1;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 2; same steps as wuqi.
    /// </summary>
    private void yifu()
    {
        currentEquipIndex = 2;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 3; same steps as wuqi.
    /// </summary>
    private void zuojiezhi()
    {
        currentEquipIndex = 3;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 4; same steps as wuqi.
    /// </summary>
    private void youjiezhi()
    {
        currentEquipIndex = 4;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 5; same steps as wuqi.
    /// </summary>
    private void zuoshou()
    {
        currentEquipIndex = 5;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 6; same steps as wuqi.
    /// </summary>
    private void youshou()
    {
        currentEquipIndex = 6;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 7, which LoadEquipOfGemStoneInlay never assigns, so its gem values are 0 and its
    /// equipPos entry keeps whatever it held.
    /// </summary>
    private void xunzhang()
    {
        currentEquipIndex = 7;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 8; same steps as wuqi.
    /// </summary>
    private void yaodai()
    {
        currentEquipIndex = 8;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 9; same steps as wuqi.
    /// </summary>
    private void xiezi()
    {
        currentEquipIndex = 9;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 10; same steps as wuqi.
    /// </summary>
    private void baoshi()
    {
        currentEquipIndex = 10;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    /// <summary>
    /// Slot 11; same steps as wuqi.
    /// </summary>
    private void maozi()
    {
        currentEquipIndex = 11;
        CheckGemInEquip(currentEquipIndex, gemStone1[currentEquipIndex], gemStone2[currentEquipIndex],
            gemStone3[currentEquipIndex], gemStone4[currentEquipIndex]);
        cursor.SetActive(true);
        cursor.transform.localPosition = new Vector3(0, equipLab[equipPos[currentEquipIndex]].transform.parent.transform.localPosition.y, -2);
    }

    #endregion


    private void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Hides the take-off panel without sending anything.
    /// </summary>
    private void No_Click()
    {
        TakeOffPanel.SetActive(false);
    }

    private void Yes_Click()                                       //确定摧毁
    {
        // Sockets 1 to 4 map to request codes 3200 to 3500; any other currentGemPos sends 0.
        int destroyGem = 0;
        if (currentGemPos == 1)
        {
            destroyGem = 3200;
        }
        else if (currentGemPos == 2)
        {
            destroyGem = 3300;
        }
        else if (currentGemPos == 3)
        {
            destroyGem = 3400;
        }
        else if (currentGemPos == 4)
        {
            destroyGem = 3500;
        }
        Global.mInterClient.netReqDestroyStone(allEquipPos[currentEquipIndex], destroyGem);
    }

    private void Effect1_Click()
    {
        // Each effect button opens the shared text panel and resets the release count; Update
        // closes it on the second mouse release.
        isShowEffect = true;
        EffectCount = 0;
        bg.SetActive(true);
        EffectIntro.text = "五级宝石加成\n当前装备宝石属性＋15%";
    }

    private void Effect2_Click()
    {
        isShowEffect = true;
        EffectCount = 0;
        bg.SetActive(true);
        EffectIntro.text = "六级宝石加成\n当前装备宝石属性＋35%";
    }

    private void Effect3_Click()
    {
        isShowEffect = true;
        EffectCount = 0;
        bg.SetActive(true);
        EffectIntro.text = "七级宝石加成\n当前装备宝石属性＋60%";
    }

    private void getGemClickNum(int pos)
    {
        // Remembers the picked cell for UseGem and shows its details; the index must be a valid
        // geminback index.
        currentGemPosBack = pos;
        ShowGemDetail(true, currentGemPosBack);
    }
}
