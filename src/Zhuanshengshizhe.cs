/*
 * Drives a panel that shows what an NPC's reborn action costs and sends the reborn request.
 * setMessage is the entry point: it cuts the NPC dialog into the value, item and help sections
 * between their tags, fills the cost labels through initData, and binds each listed item ID to one
 * of the mTextures slots. Icons whose item descriptions are already cached are set at once. The
 * rest are queued in mWaitDefList and polled by WaitItemDef until SetItemTexture can apply them.
 * Reborn checks the player's distance to the NPC before talking to it.
 */
using InterMsg;
using InterSource;
using System.Collections.Generic;
using UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class Zhuanshengshizhe : MonoBehaviour
{
	public UILabel GoldLabel;
	public UILabel levelZhuan;
	public GameObject ji100;
	public UILabel ZhuanshengdanLabel;
	public UILabel ShenmiaowanLabel;
	public UILabel HelpLabel;

	public string helpcontent = string.Empty;

	public GameObject helpPenal;
	public GameObject content;
	public UILabel completed;
	public XmlDataParse _xmlDataParse;
	public string message;
	public string needLevel;
	public string needMoney;
	public string haveSMW;
	public string needSMW;
	public string haveZSD;
	public string needZSD;
	public int item1ID;
	public int item2ID;
	public Shader IconShader;
	public UIScrollBar Scroll;
	public bool LockingSize = true;

	/// <summary>
	/// Maps each item ID from the item section to the texture slot that shows its icon;
	/// SetItemTexture searches it by icon path.
	/// </summary>
	private Dictionary<int, UITexture> mItemTextures = new Dictionary<int, UITexture>();
	/// <summary>
	/// Item IDs whose descriptions were requested but not yet cached; WaitItemDef drains it.
	/// </summary>
	private List<int> mWaitDefList = new List<int>();
	public List<UITexture> mTextures = new List<UITexture>();

	private void Start()
	{
	}

	private void Update()
	{
		// When LockingSize is on, the bar size is re-applied every frame, which holds it at 0.19
		// whatever the scroll view sets.
		if (LockingSize)
		{
			Scroll.barSize = 0.19f;
		}
		Scroll.Velvovan_IsChange = true;
	}

	public void setMessage(XmlDataParse _XmlDataParse)
	{
		// This guard reads the old field before it is overwritten below, so nothing is parsed
		// while message is null.
		if (message != null)
		{
			_xmlDataParse = _XmlDataParse;

			message = _xmlDataParse.mDialogHtml;
			int index1 = message.IndexOf("<value>");
			int index2 = message.IndexOf("</value>");
			string strData = string.Empty;
			if (index1 != -1 && index2 != -1)
			{
				// The 7 is the length of "<value>". The section needs at least six comma-separated
				// fields, or the index reads below throw.
				strData = message.Substring(index1 + 7, index2 - index1-7);
				string[] Text = strData.Split(',');
				needLevel = Text[0] ;
				needMoney = Text[1];
				haveSMW = Text[2];
				needSMW = Text[3];
				haveZSD = Text[4];
				needZSD = Text[5];

				initData();
				if (Text[0].Contains("转"))
				{
					// When the level field contains that character, its first two characters go to
					// levelZhuan and ji100 shifts from x 160 to 180.
					levelZhuan.text = Text[0].Substring(0, 2);
					ji100.transform.localPosition = new Vector3(180f, 0.5f, 0f);
				}
				else
				{
					levelZhuan.text = string.Empty;
					ji100.transform.localPosition = new Vector3(160f, 0.5f, 0f);
				}

				index1 = message.IndexOf("<item>");
				index2 = message.IndexOf("</item>");
				// The offset of 6 skips "<item>". This section is read without the -1 check used
				// for the value tags, and at least two entries are needed for item1ID and item2ID.
				strData = message.Substring(index1 + 6, index2 - index1-6);
				string[] items = strData.Split(',');
				// The ID is the text after the first underscore, so an entry such as "a_305" gives
				// 305; TryParse leaves 0 on failure.
				int.TryParse(items[0].Substring(items[0].IndexOf("_") + 1), out item1ID);
				int.TryParse(items[1].Substring(items[1].IndexOf("_") + 1), out item2ID);
				
				for (int n = 0; n < items.Length; n++)
				{
					string[] tempitem = items[n].Split('_');
					int tid = 0;
					int.TryParse(tempitem[1], out tid);
					// Dictionary.Add throws if an ID repeats, and the list index throws if there
					// are more items than mTextures slots.
					mItemTextures.Add(tid, mTextures[n]);
					lock (Global.mInterClient.mItemDesp2)
					{
						if (Global.mInterClient.mItemDesp2.ContainsKey(tid))
						{
							strData = ToolsID2String.tran(Global.mInterClient.mItemDesp2[tid].mIconID);
							strData = "data/i/" + strData + ".jpg";
							SetItemTexture(strData);
						}
						else
						{
							Global.mInterClient.GetItemDesp(tid, string.Empty);
							mWaitDefList.Add(tid);
						}
					}

				}
				if (mWaitDefList.Count > 0)
				{
					StartCoroutine(WaitItemDef());
				}

				index1 = message.IndexOf("<loccal save>");
				index2 = message.IndexOf("</loccal save>");
				// 13 is the length of "<loccal save>".
				helpcontent = message.Substring(index1 + 13, index2 - index1-13);
				helpcontent = TipStringHander(helpcontent);
			}
			else
			{
				completed.text = message;
				completed.gameObject.SetActive(true);
				content.SetActive(false);
			}
		}
	}

	private string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("<br>", "\n");
		}
		return desp;
	}
	
	System.Collections.IEnumerator WaitItemDef()
	{
		string url = string.Empty;
		while (mWaitDefList.Count > 0)
		{
			// The list is walked backwards so that RemoveAt does not skip the entry after a
			// removed one.
			for (int i = mWaitDefList.Count - 1; i >= 0; --i)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					if (Global.mInterClient.mItemDesp2.ContainsKey(mWaitDefList[i]))
					{
						url = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mWaitDefList[i]].mIconID);
						url = "data/i/" + url + ".jpg";
						SetItemTexture(url);
						mWaitDefList.RemoveAt(i);
					}
					else
					{
						// The description is requested again on every half-second pass until it
						// arrives, so the coroutine keeps running until then.
						Global.mInterClient.GetItemDesp(mWaitDefList[i], string.Empty);
					}
				}
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void SetItemTexture(string url)
	{
		string iconUrl = string.Empty;
		// Returns after the first ID whose icon path equals url, so only that slot is textured
		// when two items share an icon.
		foreach (int id in mItemTextures.Keys)
		{
			lock (Global.mInterClient.mItemDesp2)
			{
				if (Global.mInterClient.mItemDesp2.ContainsKey(id))
				{
					iconUrl = ToolsID2String.tran(Global.mInterClient.mItemDesp2[id].mIconID);
					iconUrl = "data/i/" + iconUrl + ".jpg";
					if (iconUrl == url)
					{
						byte[] jdata = Global.netload.LoadData(url, 15872);
						if (jdata != null)
						{
							Texture tex = Global.byte2texture(jdata);
							if (tex != null)
							{
								Material img = new Material(IconShader);
								img.mainTexture = tex;
								mItemTextures[id].material = img;
								tex = null;
								return;
							}
						}
					}
				}
			}
		}
	}
    
    private void initData()
    {
        InitGold();
		InitShenmiaowan();
		InitZhuanshengdan();
    }
    
    public void close()
    {
        Msgparam mssage = new Msgparam();
        mssage.msgType = 0x1701;
        Global.mUIReceive.SendMessage("uiToui", mssage);
    }
	
	public void Help()
	{
		helpPenal.SetActive(!helpPenal.activeSelf);
		HelpLabel.text = helpcontent;
	}

	public void CancleHelp()
	{
		helpPenal.SetActive(false);
	}

	public void setHelpContent(string zhuanshenshuoming)
	{
		helpcontent = "\n" + zhuanshenshuoming;
	}

	public void Reborn()
	{
		DisplayObjectPlayer tg = DisplayMap.mLayerMid.find_object((uint)_xmlDataParse.mCurNpcID) as DisplayObjectPlayer;
		if (tg != null)
		{
			// The player must be within 5 logic units of the NPC on both axes. An NPC that cannot
			// be found is treated the same as one that is too far.
			if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - tg.mLogicPositionX) > 5 || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - tg.mLogicPositionY) > 5)
			{
				Global.Alert("距离太远了！");
				close();
				return;
			}
		}
		else
		{
			Global.Alert("距离太远了！");
			close();
			return;
		}

		Global.mInterClient.NpcTalk(_xmlDataParse.mCurNpcID, "reborn");
    }
	
	private void InitGold()
	{
		int WG, YN, money;
		int.TryParse(needMoney, out money);
		// Splits the amount into units of 100000000 (E) and 10000 (W), and drops the remainder.
		// For example, 250000000 gives "2E5000W", 50000 gives "5W" and 0 gives "0W".
		WG = money / 100000000;
		YN = money % 100000000 / 10000;
		string des = WG > 0 && YN > 0 ? WG + "E" + YN + "W" : WG > 0 ? WG + "E" : YN + "W";
		GoldLabel.text = "[ffff00]" + des + "[-]";
	}
	
	private void InitShenmiaowan()
	{
		int haveWan, needWan;
		int.TryParse(haveSMW, out haveWan);
		int.TryParse(needSMW, out needWan);
		// Green when the held count covers the need, red otherwise. The needed count after the
		// slash is always green.
		string color = haveWan >= needWan ? "[00ff00]" : "[ff0000]";
		ShenmiaowanLabel.text = color + haveWan + "[-][00ff00] / " + needWan + "[-]";
	}
	
	private void InitZhuanshengdan()
	{
		int haveDan, needDan;
		int.TryParse(haveZSD, out haveDan);
		int.TryParse(needZSD, out needDan);
		string color = haveDan >= needDan ? "[00ff00]" : "[ff0000]";
		ZhuanshengdanLabel.text = color + haveDan + "[-][00ff00] / " + needDan + "[-]";
	}
	
    public void shenmiaowanInfo()
    {
		// Opens the item tip for the first item section entry, parsed in setMessage.
		Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, item1ID, string.Empty, 0, 0);
    }
	
    public void zhuanshengdanInfo()
    {
		Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, item2ID, string.Empty, 0, 0);
    }
}
