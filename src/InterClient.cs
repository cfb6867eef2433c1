using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using InterSource;
using UI;

namespace InterMsg
{
    /// <summary>
    /// The client of the game server: holds the role, its items and the item definitions, sends
    /// the requests and applies what the server sends back. Each server message {"op", "data"} is
    /// handled by the method On_{op} of this class.
    /// </summary>
    public class InterClient
    {
        public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();
        public InterGhost mMainCharacter;
        public InterMap mMap;
        private GameServer mServer;

        public InterClient(GameServer server)
        {
            mServer = server;
        }

        /// <summary>
        /// Applies what the server has sent since the last frame.
        /// </summary>
        public void Tick()
        {
            foreach (JsonData msg in mServer.Poll())
            {
                MethodInfo handler = GetType().GetMethod("On_" + (string)msg["op"], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (handler != null)
                {
                    handler.Invoke(this, new object[] { msg["data"] });
                }
                else
                {
                    Debug.Log("client: no handler for " + (string)msg["op"]);
                }
            }
        }

        private void Send(string op, params object[] args)
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (object arg in args)
            {
                list.Add(new JsonData(arg));
            }
            mServer.Request(op, list);
        }

        private void SendToUI(int type, object param)
        {
            Msgparam msg = new Msgparam();
            msg.msgType = type;
            msg.param = param;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }

        public void EnterGame()
        {
            Send("EnterGame");
        }

        public void EnterMap()
        {
            Send("EnterMap");
        }

        public void IconTalk(string name, string npc, string param)
        {
            Send("IconTalk", name, npc, param);
        }

        public void NpcTalk(int npcId, string param)
        {
            Send("NpcTalk", npcId, param);
        }

        public void GetItemDesp(int typeId)
        {
            GetItemDesp(typeId, string.Empty);
        }

        public void GetItemDesp(int typeId, string from)
        {
            Send("GetItemDesp", typeId, from);
        }

        public void EquipPrayerUpgrade(int pos, int mode)
        {
            Send("EquipPrayerUpgrade", pos, mode);
        }

        public void SuperEquipComposite(int pos1, int pos2, int pos3, int pos4, int luckPos, int mode)
        {
            Send("SuperEquipComposite", pos1, pos2, pos3, pos4, luckPos, mode);
        }

        public void netReqDestroyStone(int pos, int index)
        {
            Send("netReqDestroyStone", pos, index);
        }

        /// <summary>
        /// The bag positions of the gems for sockets 1-4 (-1: none), then the worn item's.
        /// </summary>
        public void DoGemStoneInlay(int stone1, int stone2, int stone3, int stone4, int equipPos)
        {
            Send("DoGemStoneInlay", stone1, stone2, stone3, stone4, equipPos);
        }

        public void DoGemStoneFusion(int stone1, int stone2, int typeId, int luckPos)
        {
            Send("DoGemStoneFusion", stone1, stone2, typeId, luckPos);
        }

        // The tip of an item definition, in the markup GemCompound.TipStringHander converts: lines
        // joined by <br>, colours as <font color='#NAME'> with NAME a key of coordinate.I_Color.
        public string ItemTip(InterItem item, InterItemDef desp, object owner, object other, bool isEquip, bool isShop, bool isSell, int price, int pos, int num)
        {
            string tip = "<font color='#i_name'>" + desp.mName + "</font>";
            if (!string.IsNullOrEmpty(desp.mDesp))
            {
                tip += "<br><font color='#i_desp'>" + desp.mDesp + "</font>";
            }
            return tip;
        }

        public static InterItem ReadItem(JsonData d)
        {
            InterItem item = new InterItem();
            item.mPosition = (int)d["pos"];
            item.mTypeID = (int)d["type"];
            item.mZipNum = Int(d, "num", 1);
            item.mSubType = Int(d, "sub", 0);
            item.mWashPrayAdd = Int(d, "washAdd", 0);
            item.mWashPrayflags = Int(d, "washFlag", 0);
            if (d.Keys.Contains("stones"))
            {
                JsonData s = d["stones"];
                item.mStone1 = (int)s[0];
                item.mStone2 = (int)s[1];
                item.mStone3 = (int)s[2];
                item.mStone4 = (int)s[3];
            }
            return item;
        }

        public static InterItemDef ReadDef(JsonData d)
        {
            InterItemDef def = new InterItemDef();
            def.mTypeID = (int)d["type"];
            def.mIconID = Int(d, "icon", 0);
            def.mName = d.Keys.Contains("name") ? (string)d["name"] : string.Empty;
            def.mLuck = Int(d, "luck", 0);
            def.mCompositeId = Int(d, "composite", 0);
            def.mDesp = d.Keys.Contains("tip") ? (string)d["tip"] : string.Empty;
            return def;
        }

        private static int Int(JsonData d, string key, int def)
        {
            return d.Keys.Contains(key) ? (int)d[key] : def;
        }

        /// <summary>
        /// The role on entering the game: character, items, their definitions, map.
        /// </summary>
        void On_role(JsonData data)
        {
            JsonData c = data["character"];
            InterGhost ghost = new InterGhost();
            ghost.mName = (string)c["name"];
            ghost.mExperience = (uint)(int)c["exp"];
            ghost.mExperienceNext = (uint)(int)c["expNext"];
            ghost.mLoadtime = Int(c, "loadtime", 0);
            foreach (JsonData d in data["items"])
            {
                InterItem item = ReadItem(d);
                ghost.mItems[item.mPosition] = item;
            }
            lock (mItemDesp2)
            {
                foreach (JsonData d in data["defs"])
                {
                    InterItemDef def = ReadDef(d);
                    mItemDesp2[def.mTypeID] = def;
                }
            }
            mMainCharacter = ghost;
            if (data.Keys.Contains("server"))
            {
                DisplayMap.mServerId = (string)data["server"]["id"];
                DisplayMap.mServerName = (string)data["server"]["name"];
            }
        }

        /// <summary>
        /// The map: its name and size, the main player, the other players (type 501) and the NPCs
        /// (type 502) placed on the middle layer, its connections placed on the ground; the display
        /// is told the map data is loaded. A map already shown is left first: its objects and tiles
        /// are cleared and the loading screen shows until the new map is drawn.
        /// </summary>
        void On_map(JsonData data)
        {
            JsonData map = data["map"];
            if (mMap != null)
            {
                foreach (DisplayPixesObject obj in DisplayMap.mLayerMid.mObjs)
                {
                    UnityEngine.Object.Destroy(obj.gameObject);
                }
                DisplayMap.mGround.CleanMap();
                DisplayMap.ChangeMapLoading = true;
                SendToUI((int)UI_Msg_Type.ControlLoadGif, true);
            }
            mMap = new InterMap();
            mMap.mMap_ID = (string)map["id"];
            mMap.mName = (string)map["name"];
            DisplayMap.mMapName = mMap.mMap_ID;
            DisplayMap.mLayerMid = new DisplayLayer();
            DisplayMap.mTarget = AddObject(data["me"], 501);
            DisplayMap.mTarget.mMainPlayerTitle = DisplayMap.mTarget.gameObject.AddComponent<MainPlayerTitle>();
            foreach (JsonData p in data["players"])
            {
                AddObject(p, 501);
            }
            foreach (JsonData n in data["npcs"])
            {
                AddObject(n, 502);
            }
            DisplayMap.mFocusX = DisplayMap.mTarget.mLogicPositionX * MapParam.mBlockWidth;
            DisplayMap.mFocusY = DisplayMap.mTarget.mLogicPositionY * MapParam.mBlockHeight;
            DisplayMapData mapData = new DisplayMapData();
            mapData.mLogicWidth = (int)map["width"];
            mapData.mLogicHeight = (int)map["height"];
            if (map.Keys.Contains("conns"))
            {
                foreach (JsonData c in map["conns"])
                {
                    DisplayMap.mGround.CreateMapConn((string)c["name"], (int)c["x"], (int)c["y"]);
                }
            }
            Msgparam msg = new Msgparam();
            msg.msgType = (int)Send_Msg_Type.MAP_LOAD_OK;
            msg.param = mapData;
            InterSourceEvent.RaiseMapDataLoadOk(msg);
        }

        /// <summary>
        /// A character or NPC on the map, with its name label and sprites.
        /// </summary>
        private DisplayObjectPlayer AddObject(JsonData d, int type)
        {
            GameObject obj = new GameObject((string)d["name"]);
            obj.transform.parent = Global.mGameReceive.transform;
            DisplayObjectPlayer player = obj.AddComponent<DisplayObjectPlayer>();
            player.mObjectType = type;
            player.mParam = (uint)(int)d["id"];
            player.mLogicPositionX = (int)d["x"];
            player.mLogicPositionY = (int)d["y"];
            player.mState = Int(d, "state", 0);
            player.mPlayer = new DisplayPlayer();
            player.mPlayer.mCurrentDir = player.mPlayer.Direction = Int(d, "dir", 0);
            // The clothing's animations by action; the standing one is loaded.
            player.mPlayer.mDressCache.Add(new DisplayAnim[DisplayPlayer.ACTION_COUNT]);
            if (d.Keys.Contains("dress"))
            {
                player.mPlayer.mDressCache[0][0] = DisplayMap.mAnimLoader.LoadAnim("c/" + (int)d["dress"] + "/0", false);
            }
            GameObject name = new GameObject("Name");
            name.transform.parent = obj.transform;
            player.mTextName = name.AddComponent<UILabel>();
            player.mTextName.text = (string)d["name"];
            GameObject clothing = new GameObject("Clothing");
            clothing.transform.parent = obj.transform;
            player.Clothing_sprite = clothing.AddComponent<tk2dSprite>();
            GameObject effect = new GameObject("Effect");
            effect.transform.parent = obj.transform;
            player.mEffect = effect.AddComponent<tk2dSprite>();
            player.ObjUpdate(0);
            player.render();
            DisplayMap.mLayerMid.mObjs.Add(player);
            return player;
        }
        /// <summary>
        /// An NPC's dialog, the answer to talking to it.
        /// </summary>
        void On_npc(JsonData data)
        {
            XmlDataParse dialog = new XmlDataParse();
            dialog.mCurNpcID = (int)data["id"];
            dialog.mDialogHtml = (string)data["dialog"];
            SendToUI((int)UiType.NPC_DIALOG, dialog);
        }

        /// <summary>
        /// The rebirth asked of an NPC is done.
        /// </summary>
        void On_reborn(JsonData data)
        {
            SendToUI((int)UiType.REBORN_SUCCESS, (int)data["id"]);
        }

        /// <summary>
        /// The offline experience to claim, in the string Offline.Init reads.
        /// </summary>
        void On_offline(JsonData data)
        {
            SendToUI((int)UiType.OFFLINE, (string)data);
        }

        /// <summary>
        /// The role's experience after a claim.
        /// </summary>
        void On_exp(JsonData data)
        {
            mMainCharacter.mExperience = (uint)(int)data["exp"];
            mMainCharacter.mExperienceNext = (uint)(int)data["expNext"];
        }

        /// <summary>
        /// A gift claimed (its item put in the bag) or refused; its text goes to the UI.
        /// </summary>
        void On_gift(JsonData data)
        {
            if (data.Keys.Contains("item"))
            {
                InterItem item = ReadItem(data["item"]);
                lock (mMainCharacter.mItems)
                {
                    mMainCharacter.mItems[item.mPosition] = item;
                }
            }
            SendToUI((int)UiType.NPC, (string)data["text"]);
        }

        /// <summary>
        /// A skill effect, handed to the display (GameMsgReceive) to be played.
        /// </summary>
        void On_effect(JsonData data)
        {
            Eff eff = new Eff();
            eff.skill_type = (int)data["skill"];
            eff.resID = Int(data, "res", 0);
            eff.ownerID = (uint)(int)data["owner"];
            eff.paramID = (uint)Int(data, "param", 0);
            eff.paramX = Int(data, "x", 0);
            eff.paramY = Int(data, "y", 0);
            Msgparam msg = new Msgparam();
            msg.msgType = (int)Send_Msg_Type.SKILL_EFFECT;
            msg.param = eff;
            InterSourceEvent.RaiseSkillEffect(msg);
        }

        /// <summary>
        /// A character's new state (7 dying).
        /// </summary>
        void On_state(JsonData data)
        {
            DisplayObjectPlayer player = DisplayMap.mLayerMid.find_object((uint)(int)data["id"]) as DisplayObjectPlayer;
            if (player != null)
            {
                player.mState = (int)data["state"];
            }
        }

        /// <summary>
        /// An item definition: into mItemDesp2, then the UI is told its type id.
        /// </summary>
        void On_itemdesp(JsonData data)
        {
            InterItemDef def = ReadDef(data);
            lock (mItemDesp2)
            {
                mItemDesp2[def.mTypeID] = def;
            }
            SendToUI(ItemMsgTypes.ITEM_DESP, def.mTypeID);
        }

        /// <summary>
        /// Items changed: "set" holds items put at their positions, "del" emptied positions.
        /// </summary>
        void On_items(JsonData data)
        {
            lock (mMainCharacter.mItems)
            {
                foreach (JsonData pos in data["del"])
                {
                    mMainCharacter.mItems.Remove((int)pos);
                }
                foreach (JsonData d in data["set"])
                {
                    InterItem item = ReadItem(d);
                    mMainCharacter.mItems[item.mPosition] = item;
                }
            }
            SendToUI(ItemMsgTypes.ITEMS_CHANGED, null);
        }

        /// <summary>
        /// The answer to DoGemStoneFusion: the fused gem's type id.
        /// </summary>
        void On_gemfusion(JsonData data)
        {
            SendToUI(ItemMsgTypes.GEM_FUSION, (int)data["type"]);
        }

        /// <summary>
        /// The answer to SuperEquipComposite: mode 0 the preview, mode 1 the result.
        /// </summary>
        void On_equipcomposite(JsonData data)
        {
            string msg = (string)data["msg"];
            if ((int)data["mode"] == 0)
            {
                SendToUI(ItemMsgTypes.EQUIP_COMPOSITE_PREVIEW, msg);
            }
            else
            {
                SendToUI(ItemMsgTypes.EQUIP_COMPOSITE_RESULT, msg);
                SendToUI(ItemMsgTypes.EQUIP_COMPOSITE_SUCCESS, msg);
            }
        }

        /// <summary>
        /// The answer to EquipPrayerUpgrade: res 0 with the attribute and its gain, else refused.
        /// </summary>
        void On_prayerUpgrade(JsonData data)
        {
            Dictionary<object, object> res = new Dictionary<object, object>();
            if ((int)data["res"] == 0)
            {
                res["attr"] = (string)data["attr"];
                res["add"] = (int)data["add"];
                SendToUI(MessageTypes.EQUIP_WASH_RESULT, res);
            }
            else
            {
                res["res"] = (int)data["res"];
                SendToUI(MessageTypes.EQUIP_POLISHED_RESULT, res);
            }
        }
    }
}
