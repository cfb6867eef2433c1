/*
 * Drives a gem fusion screen: builds a scrollable list of 42 gems, shows the selected gem with its
 * two materials and a success rate, and lets the player attach one lucky item that raises that
 * rate. Start loads the shared material icon first, then builds the list, which selects entry 0
 * and runs CheckGemFromBag. Selection state (currentCompGemPos, currentGemType, currentGemPos) and
 * lucky state (luckyID, luckyPos, currentAddLuck) feed GemCompound_Click, which sends both
 * material bag positions, the gem type and the lucky position to DoGemStoneFusion.
 * CompoundSucefful clears the lucky slots and rescans the bag for the same selection.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;




public class GemCompound : MonoBehaviour 
{
	/// <summary>
	/// Bar width at a 100% rate; the bar's x scale is this times barRate, so a rate of 0.8 gives
	/// about 436.
	/// </summary>
	public const float RATEWIDTH = 545f;
	public UIScrollBar			mBar;
	
	public GameObject			mBsHechengPanel;
	
	public GameObject			GemPref;
	public GameObject			GemListPanel;
	public UIDraggablePanel		gemDragPanel;
	public UIDraggablePanel		luckydrag;
	
	public Shader				Item_Shader;
	
	private int					currentGemType;
	
	private int					currentGemIcon;
	private UIAtlas				ats;
	public 	UITexture[]			CompGemSp;
	public 	UISprite			bar;
	public 	UILabel				rate;
	public	GameObject			cursor;
	public 	UITexture			luckyTex;
	
	public GameObject			ShowPanel;
	public GameObject			LuckyPanel;
	public GameObject			LuckyShowPanel;
	
	
	
	public 	GameObject[]		showButton;
	
	
	
	
	public GameObject			LuckyObj;
	
	public List<GameObject> 	LuckyObject = new List<GameObject>();
	public List<Lucky>			lucky = new List<Lucky>();
	private List<GameObject>	gemStone = new List<GameObject>();
	private List<Gem>			gemScr = new List<Gem>();
	
	private GameObject 			ShowPref;
	
	private GameObject 			ShowItemPanel;
	
	private ShowPanel			showpanel;
	
	private bool 				isShowItemPanel;
	
	private bool				isShowLuckyPanel;
	
	public  int 				ShowItemCount;
	
	
	public  int					luckyID;
	
	public 	int					luckyPos;
	
	public	int					currentLuckyPos;
	
	private int					luckyCount;
	
	private Transform 			TopAnchor;
	
	/// <summary>
	/// Index into gemScr of the selected entry; -1 means nothing is selected yet, and
	/// CheckGemFromBag does nothing for negative positions.
	/// </summary>
	private int 				currentCompGemPos = -1;
	
	/// <summary>
	/// Only indices 0 and 1 are written: the bag positions of the two materials passed to
	/// DoGemStoneFusion.
	/// </summary>
	private int[]				currentGemPos					= new int[12];
	
	private GemCompound			gemCom;
	
	private float				baseRate;
	private float				barRate;
	
	/// <summary>
	/// Lucky bonus as a fraction (item luck / 100), added to baseRate; 0 when no lucky item is
	/// loaded.
	/// </summary>
	private float 				currentAddLuck;
	
	/// <summary>
	/// Lets CreateAllGem send at most one description request until a later entry finds its
	/// description and sets this back to true.
	/// </summary>
	private bool				mIsGetItemData;
	
	public UILabel Label2;
	
	
	void Start () 
	{
		TopAnchor = GameObject.Find("TopAnchor").transform;
		
		ShowPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
		
		// Handed to each Lucky entry through Init.
		gemCom		= gameObject.GetComponent<GemCompound>();
		
		
		luckyID		= -1;
		
		luckyPos	= -1;
		
		isShowLuckyPanel = false;
		
		mIsGetItemData	= true;
		
		luckyTex.material = null;
		
		LuckyPanel.SetActive(false);
		
		ShowPanel.SetActive(false);
		
		cursor.SetActive(false);
		// Runs before CreateAllGem so bsspmat is already set when the first entry is selected and
		// its material slots are filled.
		CreateSingleGem(bssptex, 139000);
		
		CreateAllGem();
	}
	
	public void Clear ()
	{
		// Destroying the entries empties LuckyObject, so the next Lucky_Click takes the rebuild
		// branch and rereads the bag.
		for(int i = 0; i < LuckyObject.Count; i++)
		{
			Destroy(LuckyObject[i]);
		}
		LuckyObject.Clear();
		lucky.Clear();
		
		luckyTex.enabled		= false;
		
		luckyTex.material		=	null;
		
		luckyID					= -1;
		
		luckyPos				= -1;
		
		currentAddLuck			= 0;
	}
	
	
	void Update () 
	{
		// Closing the item detail panel takes two mouse-ups counted after it opens; clicks inside
		// it (isClickPanel) are not counted and only reset that flag.
		if (isShowItemPanel && ShowItemPanel != null)
		{
			if (Input.GetMouseButtonUp(0) && !showpanel.isClickPanel)
			{
				ShowItemCount ++;
				if (ShowItemCount > 1)
				{
					isShowItemPanel					= false;
					ShowItemCount 					= 0;
					Destroy(ShowItemPanel);
					ShowItemPanel        			= null;
					showpanel              			= null;
					ShowPanel.SetActive(false);	
				}
			}
			else if (showpanel.isClosePanel)
			{
				isShowItemPanel					= false;
				ShowItemCount 					= 0;
				Destroy(ShowItemPanel);
				ShowItemPanel        			= null;
				showpanel             			= null;
				ShowPanel.SetActive(false);				
			}
			else if (showpanel.isClickPanel && showpanel != null)
			{
				showpanel.isClickPanel			= false;
			}
		}
		
		// Same two-release rule for the lucky panel; ShowLuck and Bg_Click reset luckyCount to 0
		// to restart the count.
		if (isShowLuckyPanel && Input.GetMouseButtonUp(0))
		{
			luckyCount ++ ;
			if (luckyCount > 1)
			{
				isShowLuckyPanel				= false;
				// Restores the scroll offset and clip range that Lucky_Click sets, so the list
				// reopens at its start.
				LuckyShowPanel.transform.localPosition	= new Vector3(-200, 50, 0);
				LuckyShowPanel.GetComponent<UIPanel>().clipRange = new Vector4(200, -50, 510, 220);
				LuckyPanel.SetActive(false);
			}
			
		}
   
		
	}

	public void CompoundSucefful (object msg)
	{
		// Clears the lucky state so the next Lucky_Click rereads the bag, then rechecks materials
		// for the current selection.
		Clear();
		CheckGemFromBag(currentGemType, currentCompGemPos);
	}
	
	public void RefreshItem()
	{
		CheckGemFromBag(currentGemType, currentCompGemPos);
	}
	
	
	//初始化宝石列表
	private void CreateAllGem()
	{
		
		Texture2D texture = new Texture2D(1,1);
		
		// Labels under GemListPanel mean the list was already built, so it is not built twice.
		if(GemListPanel.GetComponentsInChildren<UILabel>().Length > 0)
		{
			return;
		}
		
		for(int i = 0; i < 42; i ++)
		{
			GameObject temp 				= Instantiate(GemPref) as GameObject;
		
			temp.name 						= "Gem" + i;
		
			temp.transform.parent 			= GemListPanel.transform;
		
			temp.transform.localScale 		= Vector3.one;
		
			temp.transform.localPosition	= new Vector3(0, -85 * i, 0); 
		
			gemStone.Add(temp);
		
			int	gemTypeId;
		
			// Entries form groups of seven: i % 7 is the place in the group and i / 7 adds 10 per
			// group; e.g. i = 9 gives 130000 + 2 + 10 = 130012.
			gemTypeId = 130000 + i % 7 + (i / 7) * 10;
		
			Gem gemTemp = temp.GetComponent<Gem>();
			
			gemTemp.dpc.draggablePanel		= gemDragPanel;
		
			gemTemp.typeId	 				= gemTypeId;
		
			gemTemp.position	 			= i; 
		
			gemTemp.genTex.transform.localScale = new Vector3(70, 70, 1);
		
			lock(Global.mInterClient.mItemDesp2)
			{
				if(!Global.mInterClient.mItemDesp2.ContainsKey(gemTypeId))
				{
					// A missing description triggers one GetItemDesp request; other missing
					// entries skip the request while the flag is false.
					if(mIsGetItemData)
					{
						Global.mInterClient.GetItemDesp(gemTypeId, string.Empty);
						mIsGetItemData	= false;
					}
				}
				else
				{
					// Scans all descriptions for the matching type, then loads the icon bytes and
					// wraps them in a new material with Item_Shader.
					foreach(InterItemDef tempDesp in Global.mInterClient.mItemDesp2.Values)
					{
						if(tempDesp.mTypeID == gemTypeId)
						{
							string str_icon = ToolsID2String.tran(tempDesp.mIconID);
							gemTemp.IconId 			= tempDesp.mIconID;
							gemTemp.name.text 				= tempDesp.mName;
							string urlPath = "data/i/"+str_icon+".jpg";
							byte[] data = Global.netload.LoadData(urlPath,1042);
							if(data != null)
							{
								texture = Global.byte2texture(data);
								if(texture != null)
								{
									Material mat = new Material(Item_Shader);
									mat.mainTexture = texture;
									gemTemp.genTex.material = mat;
									texture = null;
									mat = null;
								}
							}
						}
						mIsGetItemData	= true;
					}
				}
			}
		
			gemScr.Add(gemTemp);
		
			GemListPanel.transform.localPosition			= new Vector3(-345, 185, 0);
		
			GemListPanel.GetComponent<UIPanel>().clipRange	= new Vector4(-1, -224, 350, 528);
		
			mBar.scrollValue								= 0.001f;
			
			if(i == 0)
			{
				// Selects the first entry as soon as it exists, which fills the compound slots for
				// it.
				getTouchId(i);
			}
		}
	}
	//更新宝石列表
	public void Update_GemIcon(string url)
	{
		Texture2D texture = new Texture2D(1,1);
		string str_icon;
		byte[] data;
		// Rebuilds each entry's icon path and compares it with url; the first entry whose texture
		// decodes gets the new material and the loop stops.
		for(int i = 0;i < gemScr.Count;i++)
		{
			str_icon = ToolsID2String.tran(gemScr[i].IconId);
			
			string urlPath = "data/i/"+str_icon+".jpg";
			if(urlPath == url)
			{
				data = Global.netload.LoadData(urlPath,1042);
				if(data != null)
				{
					texture = Global.byte2texture(data);
					if(texture != null)
					{
						Material mat = new Material(Item_Shader);
						mat.mainTexture = texture;
						gemScr[i].genTex.material = mat;
						texture = null;
						mat = null;
						break;
					}
				}
			}
		}
	}
	
	//初始化合成战纹
	private void CreateSingleGem(UITexture texture, int gemtype)
	{
		
        Texture2D texture2D = new Texture2D(1,1);
		lock(Global.mInterClient.mItemDesp2)
		{
			// If the description of gemtype is not in mItemDesp2 yet, bsspmat stays null and the
			// material slots later show no texture.
			foreach(InterItemDef tempDesp in Global.mInterClient.mItemDesp2.Values)
			{
				if(tempDesp.mTypeID == gemtype)
				{
					string str_icon = ToolsID2String.tran(tempDesp.mIconID);
					string urlPath = "data/i/"+str_icon+".jpg";
					byte[] data = Global.netload.LoadData(urlPath,1043);
					if(data != null)
					{
						texture2D = Global.byte2texture(data);
						if(texture2D != null)
						{
							bsspmat = new Material(Item_Shader);
							bsspmat.mainTexture = texture2D;
							texture.material = bsspmat;
						}
					}
				}
			}
		}
	}
	//更新合成战纹
	public void Update_SingleGemIcon(string url)
	{
		Texture2D texture = new Texture2D(1,1);
		string str_icon = ToolsID2String.tran(currentGemIcon);
			
		string urlPath = "data/i/"+str_icon+".jpg";
		// Only the icon of the selected tier is refreshed, in its slot 0.
		if(urlPath == url)
		{
			byte[] data = Global.netload.LoadData(urlPath,1043);
			if(data != null)
			{
				texture = Global.byte2texture(data);
				if(texture != null)
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = texture;
					CompGemSp[0].material = mat;
					texture = null;
					mat = null;
				}
			}
		}
	}
	
	private void CheckGemFromBag(int Gemtype, int pos)
	{
		// Guards the -1 "no selection" value, e.g. when CompoundSucefful or RefreshItem run before
		// any gem is chosen.
		if(pos < 0)
		{
			return;
		}
		
		
		
		CompGemSp[1].material	= null;
		CompGemSp[2].material	= null;
		cursor.SetActive(true);
		// Puts the cursor on the selected row; e.g. pos = 9 with typeId 130012 gives (12 / 10) * 7
		// + 2 = 9, so y = -765, the same as row 9's -85 * 9.
		cursor.transform.localPosition = new Vector3(0, -85 * ((gemScr[pos].typeId - 130000)/10 * 7 + pos%7), -2);
		int materialCount = 0;
		
		// Base success rate depends only on the place within the group of seven: 1.0 for the
		// first, falling to 0.1 for the seventh.
		switch(pos % 7)
		{
		case 0:
				baseRate		= 1.0f;
			break;
		case 1:
			baseRate		= 0.9f;
			break;
		case 2:
			baseRate		= 0.8f;
			break;
		case 3:
			baseRate		= 0.5f;
			break;
		case 4:
			baseRate		= 0.3f;
			break;
		case 5:
			baseRate		= 0.2f;
			break;
		case 6:
			baseRate		= 0.1f;
			break;
				
					
		}
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			foreach(InterItem tempItem in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				// Only items in role bag positions that are gem stones count as materials.
				if(tempItem.mPosition >= 0 && tempItem.mPosition < (int)RoleItemLimit.TOTAL_ROLE_ITEM_NUM && InterItemDef.IsGemStone(tempItem.mTypeID))
				{
					// The first gem of each group uses type 139000 as material; every other gem
					// uses the type one below it, e.g. 130012 needs 130011.
					if(pos % 7 == 0)
					{
						if(tempItem.mTypeID == 139000)
						{
							// materialCount counts matching stacks, but only the first two positions are
							// stored.
							if(materialCount < 2)
							{
								currentGemPos[materialCount]			= tempItem.mPosition;
							}
							
							materialCount++;
						}
						// A first matching stack holding more than one piece supplies both
						// materials, so both stored positions point at the same bag slot.
						if(materialCount == 1 && tempItem.mTypeID == 139000 && tempItem.mZipNum > 1)
						{
							currentGemPos[1]			= tempItem.mPosition;
							materialCount = 2;
						}
					}
					else
					{
						if(tempItem.mTypeID == gemScr[pos].typeId - 1)
						{
							if(materialCount < 2)
							{
								currentGemPos[materialCount]			= tempItem.mPosition;
							}
							
							materialCount++;
						} 
						
						if(materialCount == 1 && tempItem.mTypeID == gemScr[pos].typeId - 1 && tempItem.mZipNum > 1)
						{
							currentGemPos[1]			= tempItem.mPosition;
							materialCount = 2;
						}
					}
				}
				
				
				// Rate is clamped at 1; e.g. base 0.5 plus a lucky item with luck 30 gives 0.8,
				// shown as about 80% with a bar about 436 wide.
				barRate		= baseRate + currentAddLuck;
				
				if(barRate >= 1)
				{
					barRate	= 1;
				}
				
				rate.text	= (barRate * 100).ToString() + "%";
				
				CompGemSp[0].material		= gemScr[pos].genTex.material;
			
				bar.transform.localScale			= new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);
				
									
				
				// Slot 1 and slot 2 show the material icon for each material found;
				// GemCompound_Click checks these two slots to decide whether fusion can start.
				if(materialCount == 0)
				{
					CompGemSp[1].material	= null;
					CompGemSp[2].material	= null;
				}
				else if(materialCount == 1)
				{
					if(pos % 7 == 0)
					{
						CompGemSp[1].material 		= bsspmat;
						
						if(bsspmat != null)
						{
							CompGemSp[1].material.mainTexture = bsspmat.mainTexture;
						}
					}
					else
					{
						CompGemSp[1].material		= gemScr[pos - 1].genTex.material;
					}
					CompGemSp[2].material	= null;
				}
				else if(materialCount == 2)
				{
					if(pos % 7 == 0)
					{
						CompGemSp[1].material 		= bsspmat;
						
						if(bsspmat != null)
						{
							CompGemSp[1].material.mainTexture = bsspmat.mainTexture;
						}
					}
					else 
					{
						CompGemSp[1].material		= gemScr[pos - 1].genTex.material;
					}
					CompGemSp[2].material	= CompGemSp[1].material;
				}
			}
		}
	}
	
	private void getTouchId(int pos)
	{

			// Re-clicking the selected entry does nothing, so the bag is not rescanned.
			if(currentCompGemPos == pos)
			{
				return;
			}
				
			currentCompGemPos						= pos;
		
			currentGemType							= gemScr[pos].typeId;
			
			currentGemIcon							= gemScr[pos].IconId;
			CheckGemFromBag(currentGemType,currentCompGemPos);
			
	}
	
	private void GemCompound_Click()
	{
		ButtonSound();
		// Either material slot without a texture means fewer than two materials, so an alert is
		// shown and nothing is sent.
		if(CompGemSp[1].mainTexture == null)
		{
			Global.Alert("材料不足,无法合成");
			return;
		}
		else if(CompGemSp[2].mainTexture == null)
		{
			Global.Alert("材料不足,无法合成");
			return;
		}
		
		// luckyPos is -1 when no lucky item is loaded.
		Global.mInterClient.DoGemStoneFusion(currentGemPos[0], currentGemPos[1], currentGemType, luckyPos);
		return;
	}
	
	
	
	
	private void Lucky_Click()
	{
		isShowLuckyPanel					= true;
		luckyCount = 0;
		LuckyPanel.SetActive(true);
		LuckyShowPanel.transform.localPosition	= new Vector3(-200, 50, 0);
		LuckyShowPanel.GetComponent<UIPanel>().clipRange = new Vector4(200, -50, 510, 220);
		int i = 0;
		// When entries already exist, only icons that are missing for slots holding an item (id >
		// 0) are reloaded.
		if(LuckyObject.Count > 0)
		{
			for(int j = 0; j < lucky.Count; j++)
			{
				if(lucky[j].texture.material == null || lucky[j].texture.mainTexture == null)
                {
                   
                    if (lucky[j].id > 0)
                    {
						Texture2D texture2D = new Texture2D(1,1);
						byte[] data;
                        string str_icon;

                        Material mat = new Material(Item_Shader);
                        lock(Global.mInterClient.mItemDesp2)
                        {
                            InterItemDef tempDesp = Global.mInterClient.mItemDesp2[lucky[j].id];
                            str_icon = ToolsID2String.tran(tempDesp.mIconID);
                            string urlPath = "data/i/" + str_icon + ".jpg";
                            data = Global.netload.LoadData(urlPath, 1030);
                        }
                        if (data != null)
                        {
                            texture2D = Global.byte2texture(data);
                            if (texture2D != null)
                            {
                                mat.mainTexture = texture2D;
                            }
                        }                        
                        lucky[j].texture.material = mat;
						texture2D = null;
						mat = null;
                    }
				}
			}
		}
		else
		{
			// Builds ten empty slots in a five-column grid, 100 units apart, then fills them from
			// the bag.
			for(int j = 0; j < 10; j ++)
			{
				GameObject temp 				= Instantiate(LuckyObj) as GameObject;
			
				temp.transform.parent 			= LuckyShowPanel.transform;
			
				temp.transform.localScale 		= Vector3.one;
			
				temp.transform.localPosition	= new Vector3(j % 5 * 100, -100 * (j / 5), -1);
				
				Lucky		tempLucky			= temp.GetComponent<Lucky>();
			
				tempLucky.Init(gemCom, j);
			
				tempLucky.bm.target				= temp;
			
				tempLucky.dpc.draggablePanel	= luckydrag;
			
				LuckyObject.Add(temp);
			
				lucky.Add(tempLucky);
			}
		
			// mItemDesp2 is locked before mItems here.
			lock(Global.mInterClient.mItemDesp2)
			{
				lock(Global.mInterClient.mMainCharacter.mItems)
				{
					foreach(InterItem tempItem in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if(tempItem.mPosition >= 0 && tempItem.mPosition < (int)RoleItemLimit.TOTAL_ROLE_ITEM_NUM)
						{
							// Bag items with sub type 201 are the lucky items listed here.
							if(tempItem.mSubType == 201)
							{
								if(i < 10)
								{
									lucky[i].pos						= tempItem.mPosition;
									
									lucky[i].id							= tempItem.mTypeID;
									
									lucky[i].luck						= Global.mInterClient.mItemDesp2[tempItem.mTypeID].mLuck;
									
								
								}
								else
								{
									// Items past the tenth get a new slot in the same grid; e.g. i
									// = 11 sits at (100, -200).
									GameObject temp 				= Instantiate(LuckyObj) as GameObject;
			
									temp.transform.parent 			= LuckyShowPanel.transform;
			
									temp.transform.localScale 		= Vector3.one;
			
									temp.transform.localPosition	= new Vector3(i % 5 * 100, -100 * (i / 5), -1);
				
									Lucky		tempLucky			= temp.GetComponent<Lucky>();
			
									tempLucky.Init(gemCom, i);
			
									tempLucky.bm.target				= temp;
			
									tempLucky.dpc.draggablePanel	= luckydrag;
									
									LuckyObject.Add(temp);
									
									lucky.Add(tempLucky);
									
									lucky[i].pos						= tempItem.mPosition;
									
									lucky[i].id							= tempItem.mTypeID;
									
									lucky[i].luck						= Global.mInterClient.mItemDesp2[tempItem.mTypeID].mLuck;
									
									
								}
								
								Texture2D texture2D = new Texture2D(1,1);
								byte[] data;
								string str_icon;
								
								Material mat = new Material(Item_Shader);
								InterItemDef tempDesp = Global.mInterClient.mItemDesp2[tempItem.mTypeID];
								str_icon = ToolsID2String.tran(tempDesp.mIconID);
								string urlPath = "data/i/"+str_icon+".jpg";
									data = Global.netload.LoadData(urlPath,1030);
								if(data != null)
								{
									texture2D = Global.byte2texture(data);
									if(texture2D != null)
									{
										mat.mainTexture = texture2D;
									}
								}
								lucky[i].texture.material	= mat;
								texture2D = null;
								mat = null;
								
								
								i++;
							}
						}
					}
				}
			}
		}
		
		
		
		// If a lucky item is already loaded, its details open with the second button shown instead
		// of the first.
		if(luckyTex.mainTexture != null && luckyID > 0)
		{
			ShowItemCount 							= 0;
			ShowPanel.SetActive(true);
			showButton[0].SetActive(false);
			showButton[1].SetActive(true);
			Label2.text								= "卸    下";
			isShowItemPanel							= true;
		
			if(ShowItemPanel == null)
			{
				ShowItemPanel 						= Instantiate(ShowPref) as GameObject;
			}
		
			if(showpanel == null)
			{
				showpanel 							= ShowItemPanel.GetComponent<ShowPanel>();
			}
		
		
		
		
			ShowItemPanel.transform.parent 			= ShowPanel.transform;
		
			ShowItemPanel.transform.localScale 		= Vector3.one;
		
			// y is TopAnchor's height minus the background sprite's offset inside the panel and
			// the offset of ShowPanel's parent.
			ShowItemPanel.transform.localPosition	= new Vector3(0, TopAnchor.localPosition.y - showpanel.bgSprite.transform.localPosition.y - ShowPanel.transform.parent.localPosition.y, 0);
		
			lock(Global.mInterClient.mItemDesp2)
			{
				InterItemDef	mDesp							= Global.mInterClient.mItemDesp2[luckyID];
			
				showpanel.texture.material						= luckyTex.material;
			
				showpanel.texture.mainTexture					= luckyTex.mainTexture;
			
				showpanel.label.text							= TipStringHander(Global.mInterClient.ItemTip(null, mDesp, null, null, false, false, false, 0, -1, 0));	
			}
		}
	
	}
	
	private void Load_Click()
	{
		
		// Uses the slot chosen by the last ShowLuck call.
		luckyID									= lucky[currentLuckyPos].id;
		
		luckyPos								= lucky[currentLuckyPos].pos;
		
		// Item luck is a percentage; e.g. 20 gives a bonus of 0.2.
		currentAddLuck							= lucky[currentLuckyPos].luck / 100.0f;
		
		barRate									= baseRate + currentAddLuck;
		
		if(barRate >= 1)
		{
			barRate								= 1;
		}
		
		rate.text								= (barRate * 100).ToString() + "%";
		
		bar.transform.localScale				= new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);
		
		luckyTex.enabled						= true;
		
		luckyTex.material						= lucky[currentLuckyPos].texture.material;
		
		luckyTex.mainTexture					= lucky[currentLuckyPos].texture.mainTexture;
	}
	
	public void Upload_Click()
	{
		
		luckyID									= -1;
		
		luckyPos								= -1;
	
		currentAddLuck							= 0;
		
		// No clamp is needed here because baseRate is at most 1.0.
		barRate									= baseRate + currentAddLuck;
		
		rate.text								= (barRate * 100).ToString() + "%";
		
		bar.transform.localScale				= new Vector3(RATEWIDTH * barRate, bar.transform.localScale.y, bar.transform.localScale.z);
		
		// Clearing mainTexture is enough for Lucky_Click to treat the lucky slot as empty.
		luckyTex.mainTexture					= null;
		
		luckyTex.enabled						= false;
	}
	
	public void ShowLuck(int pos)
	{
		isShowLuckyPanel = true;
		luckyCount = 0;
		// An empty slot only restarts the lucky panel's close count and opens no details.
		if(lucky[pos].id <= 0)
		{
			return;
		}
		
		isShowItemPanel							= true;
		
		ShowItemCount							= 0;
		
		// Remembered for Load_Click, which loads the lucky item of this slot.
		currentLuckyPos							= pos;
		
		ShowPanel.SetActive(true);
		
		showButton[0].SetActive(true);
		
		showButton[1].SetActive(false);
		
		Label2.text								= "使    用";
		isShowItemPanel							= true;
		
		if(ShowItemPanel == null)
		{
			ShowItemPanel 						= Instantiate(ShowPref) as GameObject;
		}
		
		if(showpanel == null)
		{
			showpanel 							= ShowItemPanel.GetComponent<ShowPanel>();
		}
		
		
		
		
		ShowItemPanel.transform.parent 			= ShowPanel.transform;
		
		ShowItemPanel.transform.localScale 		= Vector3.one;
		
		ShowItemPanel.transform.localPosition	= new Vector3(0, TopAnchor.localPosition.y - showpanel.bgSprite.transform.localPosition.y - ShowPanel.transform.parent.localPosition.y, 0);
		
		lock(Global.mInterClient.mItemDesp2)
		{
			InterItemDef	mDesp							= Global.mInterClient.mItemDesp2[lucky[pos].id];
			
			showpanel.texture.material						= lucky[pos].texture.material;
			
			showpanel.texture.mainTexture					= lucky[pos].texture.mainTexture;
			
			showpanel.label.text							= TipStringHander(Global.mInterClient.ItemTip(null, mDesp, null, null, false, false, false, 0, -1, 0));	
		}
	}
	
	private void Bg_Click()
	{
		isShowLuckyPanel									= true;
		luckyCount											= 0;
	}

    public UITexture bssptex;
    private Material bsspmat;
	private string TipStringHander(string desp)
	{
		// Converts tip markup into label markup: a fixed hint is removed, breaks become newlines
		// and font tags become bracket codes, e.g. "<font color='#ff0000'>x</font>" becomes
		// "[ff0000]x". Any "'>" in the text is replaced too. Entries of coordinate.I_Color are
		// then substituted; null or empty input is returned unchanged.
		if(! string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("按Ctrl+左键发送至聊天框",string.Empty);
			desp = desp.Replace("<br>","\n");
			desp = desp.Replace("<br/>","\n");
			desp = desp.Replace("</br>",string.Empty);
			desp = desp.Replace("<font color='#","[");
			desp = desp.Replace("'>","]");
			desp = desp.Replace("</font>",string.Empty);
			foreach (string colorCode in coordinate.I_Color.Keys)
			{
				desp = desp.Replace(colorCode, coordinate.I_Color[colorCode]);
			}	
		}

		return desp;
	}
	
	private void ButtonSound()
	{
		Global.OpenCloseSound();
	}
	
}
