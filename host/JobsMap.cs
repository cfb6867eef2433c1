using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using InterSource;

namespace Host
{
    public static partial class Jobs
    {
        /// <summary>Prints each finished download or file read, with the game time.</summary>
        static void PrintFetches(Job job)
        {
            WWW.Loaded = www => job.Print(string.Format("t={0:0.00} fetched {1}{2}", Time.time, Short(www.url), www.error != null ? " (failed)" : ""));
            Scene.OnShutdown.Add(() => WWW.Loaded = null);
        }

        static string Short(string path)
        {
            return path.Replace("file://", "").Replace(config.RES_Path, "res").Replace(config.APP_Path, "app");
        }

        /// <summary>16: equipment coordinates from the resource server or the cache. Input: seconds the server is down at first.</summary>
        [Job("coords")]
        static void Coords(Job job)
        {
            // Both static tables are cleared first so the colour count and the wait on
            // CoordinateDate reflect this run only.
            coordinate.CoordinateDate.Clear();
            coordinate.I_Color.Clear();
            Scene.Build(job);
            PrintFetches(job);
            float down = float.Parse(job.Input(0, "0"));
            string url = StaticData.MAINURL;
            if (down > 0)
            {
                // While down is above zero MAINURL points at the "down" folder under RES_Path; the
                // wait loop restores it once game time reaches down, and shutdown restores it as
                // well.
                StaticData.MAINURL = "file://" + config.RES_Path + "/down/";
                Scene.OnShutdown.Add(() => StaticData.MAINURL = url);
            }
            coordinate coords = Scene.Panel<coordinate>("coordinate", Scene.UIRoot);
            Player.Step();
            job.Print("colours: " + coordinate.I_Color.Count + ", i_name=" + coordinate.I_Color["i_name"]);
            coords.LoadEquipInside();
            // The wait ends when coordinates arrive or game time passes 12 s, bounded by
            // RunUntil's limit of 1000.
            Player.RunUntil(() =>
            {
                if (down > 0 && Time.time >= down) StaticData.MAINURL = url;
                return coordinate.CoordinateDate.Count > 0 || Time.time > 12;
            }, 1000);
            Player.Run(2);
            job.Print(string.Format("t={0:0.00} coordinates: {1}", Time.time, string.Join(" ", coordinate.CoordinateDate.Select(p => p.Key + "=" + p.Value))));
            // Both cached files are printed verbatim, or "none" when absent.
            string cache = Global.APP_Path + "/cache/xml/EquipInside/";
            foreach (string f in new[] { "EquipInsideVer.xml", "EquipInside.xml" })
                job.Print("cache " + f + ": " + (File.Exists(cache + f) ? "\"" + File.ReadAllText(cache + f) + "\"" : "none"));
        }

        /// <summary>The map scene: camera with the ground, map items, UI parts the ground reaches.</summary>
        static DisplayGround BuildMap(Job job)
        {
            // Static map state is reset before Build so a previous job's layer, target and loaders
            // do not carry over; the death loader starts null, which is why the die job's first
            // death loads the animation.
            DisplayMap.mLayerMid = null;
            DisplayMap.mTarget = null;
            DisplayMap.mIsFirstInGame = true;
            DisplayMap.ChangeMapLoading = false;
            DisplayMap.mAnimLoader = new NetLoaderAnimation();
            DisplayMap.mDieAnimLoader = null;
            Scene.Build(job);
            Scene.UiLog log = Scene.UIRoot.AddComponent<Scene.UiLog>();
            log.mJob = job;
            log.mTimed = true;
            UIMsgReceive ui = Scene.UI;
            ui.LoginPanel = Scene.Child(Scene.UIRoot, "LoginUI");
            ui.loadingPanel = Scene.Child(Scene.UIRoot, "LoadingPanel");
            Scene.Child(ui.loadingPanel, "7_Load").AddComponent<UISprite>().gameObject.SetActive(false);
            // PrintMap later reports this clip range's x.
            Scene.Child(ui.loadingPanel, "2_LoadingBar").AddComponent<UIPanel>().clipRange = new Vector4(-950, 0, 950, 20);
            ui.LeftMenuTop = Scene.Child(Scene.UIRoot, "LeftMenuTop");
            ui.LeftMenuTop.SetActive(false);
            ui.littleMap = Scene.Panel<LittleMap>("LittleMap", Scene.UIRoot);
            // Prefabs: the tile (a texture) and the map connection.
            GameObject map = new GameObject("Map");
            Camera.main.orthographicSize = 1;
            DisplayGround ground = Camera.main.gameObject.AddComponent<DisplayGround>();
            // The MmsMap prefab sits under Prefabs; Tile reads the MmsMap on each child of
            // mmsMapItem and mMapItem.
            ground.mMap = Scene.Panel<MmsMap>("MmsMap", Scene.Prefabs);
            ground.mMapconn = Scene.Child(Scene.Prefabs, "MapConn").AddComponent<DisplayObjectConn>();
            ground.mmsMapItem = Scene.Child(map, "MmsMapItem").transform;
            ground.mMapItem = Scene.Child(map, "MapItem").transform;
            ground.EXP = Scene.Panel<ExpControl>("EXP", Scene.UIRoot);
            ground._LeftTopController = Scene.Child(Scene.UIRoot, "LeftTop").AddComponent<LeftTopController>();
            ground._LeftTopController._UIMsgReceive = ui;
            ground._LoginController = Scene.Panel<LoginController>("LoginController", ui.LoginPanel);
            DisplayMap.mGround = ground;
            // The default role is set after Build and before Connect.
            job.DefaultRole("role-map.json");
            Scene.Connect(job);
            return ground;
        }

        /// <summary>The game server puts the role on map NAME (from the role's maps) and sends it.</summary>
        static void EnterMap(Job job, DisplayGround ground, string name)
        {
            LoadMap(job, ground, name);
            PrintMap(job, ground);
        }

        static void LoadMap(Job job, DisplayGround ground, string name)
        {
            // When the role has a "maps" list, the entry whose id equals name replaces "map"; with
            // no match or no list, the existing "map" is entered whatever name was asked.
            if (Scene.Server.mRole.Keys.Contains("maps"))
                foreach (JsonData m in Scene.Server.mRole["maps"])
                    if ((string)m["id"] == name) Scene.Server.mRole["map"] = m;
            JsonData map = Scene.Server.mRole["map"];
            job.Print(string.Format("t={0:0.00} enter map {1} ({2}) {3}x{4} cells", Time.time, map["id"], map["name"], map["width"], map["height"]));
            Global.mInterClient.EnterMap();
            Player.Step();
            // Steps until initflag is 2 or RunUntil's limit of 300 is hit; the printed initflag
            // shows which, and 1.2 s more run afterwards.
            Player.RunUntil(() => ground.initflag == 2, 300);
            job.Print(string.Format("t={0:0.00} loaded (initflag {1})", Time.time, ground.initflag));
            Player.RunSeconds(1.2f);
        }

        static void PrintMap(Job job, DisplayGround ground)
        {
            UIMsgReceive ui = Scene.UI;
            job.Print("little map: " + ui.littleMap.Label_MapName.text + ", leave button " + (ui.littleMap.mLeaveButton.activeSelf ? "shown" : "hidden"));
            foreach (Transform t in ground.mmsMapItem)
                job.Print("preview: " + Tile(t));
            List<string> tiles = new List<string>();
            foreach (Transform t in ground.mMapItem)
            {
                // Children with a DisplayObjectConn print at once; the rest are tiles, collected
                // and sorted ordinally so their order does not depend on creation order.
                DisplayObjectConn conn = t.GetComponent<DisplayObjectConn>();
                if (conn != null) job.Print(string.Format("conn to {0} at ({1},{2}) pos={3}", conn.mDesName, conn.mX, conn.mY, t.localPosition));
                else tiles.Add("tile " + Tile(t));
            }
            tiles.Sort(string.CompareOrdinal);
            foreach (string s in tiles) job.Print(s);
            Vector3 cam = ground.transform.localPosition;
            job.Print(string.Format("camera: ({0}, {1})", cam.x, cam.y));
            job.Print("characters in view: " + DisplayMap.mSceneCharactersNum + ", title " + (DisplayMap.mTarget.mMainPlayerTitle.mShown ? "faded in" : "faded out"));
            job.Print("exp: " + ground.EXP.ExpPoint.text + ", bar " + ground.EXP.ExpSprite.transform.localScale);
            job.Print(string.Format("loading screen {0}, 7_Load {1}, bar clip x={2}; login UI {3}; left menu {4}",
                ui.loadingPanel.activeSelf ? "shown" : "hidden", Scene.Find(ui.loadingPanel, "7_Load").activeSelf ? "shown" : "hidden",
                Scene.Find(ui.loadingPanel, "2_LoadingBar").GetComponent<UIPanel>().clipRange.x,
                ui.LoginPanel.activeSelf ? "shown" : "hidden", ui.LeftMenuTop.activeSelf ? "shown" : "hidden"));
        }

        static string Tile(Transform t)
        {
            // Each tile child must carry an MmsMap with a texture.
            Texture tex = t.GetComponent<MmsMap>().mTexture.mainTexture;
            return string.Format("{0} {1}x{2} pos={3} scale={4}", tex.name, tex.width, tex.height, t.localPosition, t.localScale);
        }

        /// <summary>
        /// 18: the map NAME drawn around the main player; a second NAME changes map; "drift" runs
        /// frames in real time with the engine's real-time clock 1.5 times too fast, until the
        /// clock check reports it (about 20 s).
        /// </summary>
        [Job("map")]
        static void Map(Job job)
        {
            DisplayGround ground = BuildMap(job);
            PrintFetches(job);
            EnterMap(job, ground, job.Input(0, "xhc"));
            // "drift" sets realtimeScale to 1.5, restored at shutdown, and steps every 20 ms of
            // wall time until UiLog has received ErrorMessage or 25 s of wall time pass.
            if (job.Input(1, "") == "drift")
            {
                Time.realtimeScale = 1.5;
                Scene.OnShutdown.Add(() => Time.realtimeScale = 1);
                DateTime end = DateTime.Now.AddSeconds(25);
                List<int> got = Scene.UIRoot.GetComponent<Scene.UiLog>().mGot;
                while (!got.Contains((int)UI_Msg_Type.ErrorMessage) && DateTime.Now < end)
                {
                    Player.Step();
                    System.Threading.Thread.Sleep(20);
                }
            }
            else if (job.Inputs.Count > 1)
            {
                // Any other second input enters that map by name, and a second PrintMap shows the
                // switch.
                EnterMap(job, ground, job.Input(1, "xhc"));
            }
        }
    }
}
