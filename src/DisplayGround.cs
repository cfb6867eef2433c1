/*
 * Drives the map scene: it takes map-load events, streams background map tiles around the followed
 * character, updates and culls scene objects each physics tick, and keeps the camera clamped
 * inside the map. Awake copies config paths into globals and subscribes to the load event, whose
 * handler only queues the message; Update drains that queue, calls DisplayMap.TheInit and starts
 * the getMap coroutine. getMap shows a stretched thumbnail, loads the tile under the focus point,
 * closes the loading screen, then loops every half second loading missing tiles near the target.
 * Camera position and half-screen extents are static fields shared by FixedUpdate, getMap and
 * isInMap, and initflag moves from 0 to 1 to 2 as loading advances.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterSource;

public class DisplayGround : MonoBehaviour
{
	/// <summary>
	/// One cell is 48 by 32 pixels, so mMapWidth is 480 and mMapHeight is 320 pixels, ten cells
	/// each.
	/// </summary>
	public const int mCellWidth = 48;
	public const int mCellHeight = 32;
	public const int mMapWidth = mCellWidth * 10;
	public const int mMapHeight = mCellHeight * 10;
	const int mMapOverCount = 2;
	const int mMapRealeseCount = 4;
    public GameObject mLoadText;
    public UIPanel mLoadingBarPanel;
    public ExpControl EXP;
    /// <summary>
    /// Experience snapshot taken in CloseLoading and used for the experience bar ratio.
    /// </summary>
    public uint ExpSave;
    public uint mExpNext;
    /// <summary>
    /// Set true only on the first-entry path of CloseLoading.
    /// </summary>
    public bool isingame = false;
	DisplayMapData mMapData = null;
	/// <summary>
	/// Thumbnail instance, created once by getMap and reused on later maps; it sits under
	/// mmsMapItem, so CleanMap does not destroy it.
	/// </summary>
	MmsMap mmsMap = null;
	//地图资源
	public MmsMap mMap;
    /// <summary>
    /// Static, like camY, screenHalfW and screenHalfH, so the static isInMap can read the camera
    /// centre without an instance.
    /// </summary>
    static int camX = 0;
    /// <summary>
    /// 0 after CleanMap, 1 once Update handles MAP_LOAD_OK, 2 after CloseLoading runs.
    /// </summary>
    public int initflag = 0;
    public int mLogicWidth = 0;
    public int mLogicHeight = 0;
	/// <summary>
	/// Map size in pixels from TheInit, for example 100 cells wide gives 4800 and 100 cells high
	/// gives 3200.
	/// </summary>
	public int mMapRealWidth = 0;
	public int mMapRealHeight = 0;

	Rect rc = new Rect(0, 0, 0, 0);
	Vector2 pt = new Vector2(0, 0);
	Vector2 pt2 = new Vector2(0, 0);
	
	bool needRenderSmall = false;
	bool haveUnloadedBD = false;
	/// <summary>
	/// Per-tile load state indexed [x, y]: 0 means not yet loaded, 1 means a tile object exists;
	/// null until getMap allocates it.
	/// </summary>
	int[,] mBkMapList = null;
	int[,] mFrMapList = null;
	
	int mCurID = -1;
	bool mIsFirstLoadMap = true;
	int mSafeareaSize = 0;
	int mSafeareaX = 0;
	int mSafeareaY = 0;
	int mMapconnSize = 0;
	int mMapconnX = 0;
	int mMapconnY = 0;
    private Texture2D MiniMapTexture = null;
	public LeftTopController _LeftTopController;
	public Transform mMapItem;
	public Transform mmsMapItem;
	public DisplayObjectConn mMapconn;
	public LoginController _LoginController;
    public int mLoadbarPer = 0;
    /// <summary>
    /// Timer plus the gametime and realtime fields feed the clock comparison in FixedUpdate; the
    /// comparison treats realtime as milliseconds.
    /// </summary>
    TimeInterval mTimeInterval;
    protected Queue queue=new Queue();
    protected bool checkflag = true;
    int realtime = 0;
    /// <summary>
    /// Counts consecutive 10-second windows whose two clocks disagree.
    /// </summary>
    int waigua = 0;
    float gametime;
    float gamestarttime;
    // Use this for initialization
    void Awake()
    {
        string texType = "rgb16/";

        GUIInfo.Support type = new GUIInfo().getSupportType();
        switch (type)
        {
            case GUIInfo.Support.RGB16:
                texType = "rgb16/";
                break;
            case GUIInfo.Support.ATC:
                texType = "atc/";
                break;
            case GUIInfo.Support.ETC2:
                texType = "etc2/";
                break;
            case GUIInfo.Support.PVRTC:
                texType = "pvrtc/";
                break;
            case GUIInfo.Support.DXT:
                texType = "dxt/";
                break;
            case GUIInfo.Support.ASTC:
                texType = "astc/";
                break;
            default:
                break;

        }
        Debug.Log(texType);
        Global.APP_Path = config.APP_Path;
        Global.ASSERT_PATH = config.ASSERT_PATH;
        StaticData.ASSET_PATH = config.ASSERT_PATH;
        Global.INTER_MAP_PATH = config.MAP_PATH;
        Global.AF_PATH = config.AF_PATH;
        Global.TextureFormatMode = config.TextureFormatMode;

        StaticData.texturefmt = config.TextureFormatMode;
        StaticData.LOAD_AF_PATH = config.AF_PATH;
        StaticData.LOAD_AF_PATH += texType;
        Global.serverkey = config.serverkey;
        Global.platAsset = config.PlatAsset;

        InterSourceEvent.MAPDATALOADOK += processMaploadComplete;
        Application.targetFrameRate = 45;
        mTimeInterval = new TimeInterval();
        mTimeInterval.StartTime();
    }
    /// <summary>
    /// Stores the map data and pushes the logic size into DisplayMap; the pixel size is cells times
    /// cell size, 150 by 80 cells giving 7200 by 2560.
    /// </summary>
    public void TheInit(DisplayMapData data)
    {
        mMapData = data;
        DisplayMap.mLogicWidth = mLogicWidth = data.mLogicWidth;
        DisplayMap.mLogicHeight = mLogicHeight = data.mLogicHeight;
        mMapRealWidth = mLogicWidth * mCellWidth;
        mMapRealHeight = mLogicHeight * mCellHeight;
        SetLoadingBar();
    }
    /// <summary>
    /// Stopping coroutines ends the endless tile loop in getMap before its state is dropped.
    /// </summary>
    public void DestroyTheEnd()
    {
        StopAllCoroutines();
        mMapData = null;
        mLoadText = null;
        mBkMapList = null;
    }
    /// <summary>
    /// Setting the clip x to 0 ends the sliding animation that Update runs while x is negative.
    /// </summary>
    public void LoadedAll()
    {
        if (mLoadingBarPanel != null)
        {
            mLoadingBarPanel.clipRange = new Vector4(0, mLoadingBarPanel.clipRange.y, mLoadingBarPanel.clipRange.z, mLoadingBarPanel.clipRange.w);
        }
    }
	
	public void CreateSafearea(int size, int x, int y)
	{
    }
	
	/// <summary>
	/// Parented under mMapItem so CleanMap destroys it together with the tiles.
	/// </summary>
	public void CreateMapConn(string desname, int x, int y)
    {
        DisplayObjectConn toCreate = (DisplayObjectConn)Instantiate(mMapconn);
        toCreate.transform.parent = mMapItem;
        toCreate.SetMapConnData(desname, x, y);
    }
	
	/// <summary>
	/// Stopping coroutines first keeps getMap from adding tiles while children are destroyed;
	/// clearing mBkMapList makes the next getMap rebuild its tile grid.
	/// </summary>
	public void CleanMap()
	{
        initflag = 0;
        StopAllCoroutines();
        foreach (Transform item in mMapItem.transform)
        {
            Destroy(item.gameObject);
        }
        MiniMapTexture = null;
        mBkMapList = null;
	}
    /// <summary>
    /// Only queues the message; handling happens in Update, and the lock guards the queue against
    /// concurrent access with Update's reads.
    /// </summary>
    private void processMaploadComplete(object obj)
    {
        lock (queue)
        {
            queue.Enqueue(obj);
        }
    }
    /// <summary>
    /// Returns early until a middle layer and a target exist, so no objects or camera move before
    /// the map is ready.
    /// </summary>
    void FixedUpdate()
    {
        if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null)
        {
            return;
        }

        // Starts a new measuring window: both clocks restart together, so each window compares
        // elapsed real time from mTimeInterval with elapsed realtimeSinceStartup.
        if (checkflag)
        {
            gamestarttime = Time.realtimeSinceStartup;
            mTimeInterval.StartTime();
            checkflag = false;
            gametime = 0;
            realtime = 0;
        }
        else {
            gametime = Time.realtimeSinceStartup - gamestarttime;
            realtime = mTimeInterval.GetTime();
        }
        // Once a window reaches 10000 ms, a gap over 2000 ms counts; for example realtime 12500
        // against gametime 10.0 s differs by 2500 and increments waigua, while a matching window
        // resets it to 0.
        if (realtime >= 10000)
        {
            if (Math.Abs(realtime - gametime * 1000) > 2000) waigua++;
            else waigua = 0;
            // Two disagreeing windows in a row send ErrorMessage to the UI, turn off auto login
            // and reset the counter.
            if (waigua > 1)
            {
                InterSource.Msgparam sendMsg = new InterSource.Msgparam();
                sendMsg.msgType = (int)UI_Msg_Type.ErrorMessage;
                Global.mUIReceive.SendMessage("uiToui", sendMsg);
                DisplayMap.mIsAutoLogin = false;
                waigua = 0;
            }
            // Forces the next tick to open a fresh window.
            checkflag = true;
        }
        DisplayObjectPlayer target = null;

        // Object updates and the camera move are throttled to the target's mNewUpdateGap in
        // milliseconds; within the gap the whole rest of the method is skipped.
        int objTime = (int)(Time.time * 1000);
        if (objTime - lastFlashTime < DisplayMap.mTarget.mNewUpdateGap)
        {
            return;
        }
        lastFlashTime = objTime;
        List<DisplayPixesObject> objs = DisplayMap.mLayerMid.mObjs;
        
        DisplayMap.mSceneCharactersNum = 0;
        // Walks the list backwards, counting type 501 objects that updated and lie on screen; type
        // 503 is skipped entirely.
        for (int i = objs.Count - 1; i >= 0; i--)
        {
            int objType = objs[i].mObjectType;
            if (objType == 501)
            {
                target = (DisplayObjectPlayer)objs[i];
                if (target.ObjUpdate(objTime) && isInMap(target.mPixelPositionX, target.mPixelPositionY))
                {
                    DisplayMap.mSceneCharactersNum++;
                    target.render();
                }
            }
           else if (objType == 503) continue;
            else
            {
                // Every remaining entry is cast to DisplayObjectPlayer, so any other object type
                // in the list would make the cast throw.
                target = (DisplayObjectPlayer)objs[i];
                if (target.ObjUpdate(objTime) && isInMap(target.mPixelPositionX, target.mPixelPositionY))
                {
                    target.render();
                }               
            }
        }
        // Six or more visible type 501 objects fade the main player's title in; fewer fade it out.
        if (DisplayMap.mSceneCharactersNum >= 6)
        {
            DisplayMap.mTarget.mMainPlayerTitle.FadeIn();
        }
        else
        {
            DisplayMap.mTarget.mMainPlayerTitle.FadeOut();
        }
        // Centres on the middle of the target's cell, half a cell right and down from its pixel
        // position.
        camX = DisplayMap.mTarget.mPixelPositionX + mCellWidth / 2;
        camY = DisplayMap.mTarget.mPixelPositionY + mCellHeight / 2;
        cameraSize = Camera.main.orthographicSize;
        // Half-screen extents scale with the orthographic size, so zooming changes both the
        // clamping and what isInMap accepts.
        screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
        screenHalfH = (int)(DisplayMap.mHeight * cameraSize);

        // Clamps the centre so the view never shows past the map edge; for a 4800-wide map and
        // screenHalfW 640, camX 124 becomes 640 and 4500 becomes 4160.
        if (camX < screenHalfW)
        {
            camX = screenHalfW;
        }
        if (camY < screenHalfH)
        {
            camY = screenHalfH;
        }
        // A map narrower than the screen is centred instead, for example width 1000 under 1280
        // gives camX 500.
        if (mMapRealWidth < screenHalfW*2)
        {
            camX = mMapRealWidth / 2;
        }
        else if (camX > mMapRealWidth - screenHalfW)
        {
            camX = mMapRealWidth - screenHalfW;
        }
        if (mMapRealHeight < screenHalfH*2)
        {
            camY = mMapRealHeight/2;
        }
        else if (camY > mMapRealHeight - screenHalfH)
        {
            camY = mMapRealHeight - screenHalfH;
        }
        // Map y grows downwards in pixel space, so it is negated for the transform.
        transform.localPosition = new Vector3(camX, -camY, transform.localPosition.z);
    }
    static int camY;
    float cameraSize;
    int lastFlashTime;
    static int screenHalfW;
    static int screenHalfH;
    /// <summary>
    /// Each frame slides the loading bar clip by 20 until x reaches 0, then handles queued load
    /// messages.
    /// </summary>
    void Update()
    {
        if (mLoadingBarPanel != null)
        {
            Vector4 clip = mLoadingBarPanel.clipRange;
            if (clip.x < 0)
            {
                mLoadingBarPanel.clipRange += new Vector4(20, 0, 0, 0);
            }
        }
        int len = 0;
        // Takes the count under the lock; the loop refreshes it only after each dequeue.
        lock (queue)
        {
            len = queue.Count;
        }
        while (len > 0)
        {
            Msgparam listenerInfo = null;

            lock (queue)
            {
                if (queue.Count == 0)
                {
                    break;
                }
                // Peeks rather than dequeues so the message stays queued while it is handled; only
                // MAP_LOAD_OK is acted on, others are just removed.
                listenerInfo = (Msgparam)queue.Peek();
            }
            switch (listenerInfo.msgType)
            {
                case (int)Send_Msg_Type.MAP_LOAD_OK:
                    {
                        DisplayMap.TheInit((DisplayMapData)listenerInfo.param);
                        // Starts the tile coroutine; a second MAP_LOAD_OK would start another copy
                        // unless CleanMap stopped the first.
                        StartCoroutine(getMap());
                        initflag = 1;
                        break;
                    }
            }

            // Removes the handled message and rereads the count, ending the loop when the queue is
            // empty.
            lock (queue)
            {
                if (queue.Count > 0)
                {
                    queue.Dequeue();
                    len = queue.Count;
                }
            }
        }
    }
	/// <summary>
	/// Strictly inside the half-screen extents around the last camera centre; a point exactly
	/// screenHalfW away is outside.
	/// </summary>
	public static bool isInMap(int x, int y)
	{
        if (Math.Abs(x - camX) < screenHalfW && Math.Abs(y - camY) < screenHalfH)
        {
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// Writes a completed download to disk; an error or zero-length body leaves no file, so
    /// callers' File.Exists checks retry on the next visit.
    /// </summary>
    public static void DownloadServerFile(WWW www, string targetFileName)
    {
        if (www.error != null)
        {
            Debug.Log(www.url);
            Debug.Log(www.error);
            return;
        }
        Byte[] bytes = www.bytes;
        if (bytes.Length == 0)
        {
            return;
        }
        // Needs a '/' in the target name; the directory part is created if missing.
        string targetPath = targetFileName.Substring(0, targetFileName.LastIndexOf("/"));
        if (!Directory.Exists(targetPath))
        {
            Directory.CreateDirectory(targetPath);
        }
        FileStream fs = null;
        try
        {
            fs = File.Create(targetFileName);
            fs.Write(bytes, 0, bytes.Length);
        }
        catch (Exception ex)
        {
            // On a failed write the partial file is closed and deleted so it is not later loaded
            // as a tile.
            Debug.Log(ex.Message);
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
                File.Delete(targetFileName);
            }
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
            }
        }
    }
    public int mMapNum=0;
    public int mCurMapNum = 0;
	/// <summary>
	/// Runs for the life of the map: thumbnail, camera placement, the focus tile, closing the
	/// loading screen, then endless tile streaming.
	/// </summary>
	IEnumerator getMap()
	{
        mMapNum = 0;
        mCurMapNum = 0;
        // The _s.af bundle holds one texture stretched over the whole map as a backdrop under the
        // tiles.
        WWW bundle = new WWW(Global.ASSERT_PATH + "mms/" + DisplayMap.mMapName + "_s.af");
        yield return bundle;
        _LeftTopController._UIMsgReceive.littleMap.Label_MapName.text = Global.mInterClient.mMap.mName;
        // The leave button is shown only when the current map ID contains one of the listed
        // substrings.
        if (Global.mInterClient.mMap.mMap_ID.Contains("fb3") || Global.mInterClient.mMap.mMap_ID.Contains("bosstz") || Global.mInterClient.mMap.mMap_ID.Contains("gj") || Global.mInterClient.mMap.mMap_ID.Contains("ryzt") || Global.mInterClient.mMap.mMap_ID.Contains("hdzc"))
        {
            _LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
        }
        else
        {
            _LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(false);
        }
        if (bundle.assetBundle != null)
        {

            if (mmsMap == null)
            {
                mmsMap = (MmsMap)Instantiate(mMap);
                mmsMap.transform.parent = mmsMapItem;
            }
            mmsMap.SetTexture(bundle.assetBundle.mainAsset as Texture);
            // Centred at half the map size and scaled to the full map size in pixels.
            mmsMap.transform.localPosition = new Vector3(mMapRealWidth / 2, -mMapRealHeight / 2, 0);
            mmsMap.transform.localScale = new Vector3(mMapRealWidth, mMapRealHeight, 1);

            // Unload(false) frees the bundle but keeps the texture already handed to the map
            // object.
            bundle.assetBundle.Unload(false);
        }
        bundle = null;

        // Places the camera on the server focus point, clamped on both edges; this path has no
        // centring branch for maps smaller than the screen.
        camX = DisplayMap.mFocusX;
        camY = DisplayMap.mFocusY;
        cameraSize = Camera.main.orthographicSize;
        screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
        screenHalfH = (int)(DisplayMap.mHeight * cameraSize);

        if (camX < screenHalfW)
        {
            camX = screenHalfW;
        }
        if (camY < screenHalfH)
        {
            camY = screenHalfH;
        }
        if (camX > mMapRealWidth - screenHalfW)
        {
            camX = mMapRealWidth - screenHalfW;
        }
        if (camY > mMapRealHeight - screenHalfH)
        {
            camY = mMapRealHeight - screenHalfH;
        }
        gameObject.transform.localPosition = new Vector3(camX, -camY, gameObject.transform.localPosition.z);


        // The listed map names use 512-pixel tiles drawn at native size; others use 1024-pixel
        // tiles whose textures are drawn at twice their size.
        int tileSize;
        if (DisplayMap.mMapName == "xhc" || DisplayMap.mMapName == "bianjingxd" || DisplayMap.mMapName == "fb3" || DisplayMap.mMapName == "ttt" || DisplayMap.mMapName == "fuben1" || DisplayMap.mMapName == "zzgj" || DisplayMap.mMapName == "yjsl" || DisplayMap.mMapName == "smdl")
        {
            tileSize = 512; 
        }
        else
        {
            tileSize = 1024;
        }
        // Tile counts round up unless the leftover is 3 pixels or less: 4800 wide with 1024 tiles
        // gives 5820 / 1024 = 5.
        int maxWidth = (mMapRealWidth + (tileSize - 4)) / tileSize;
        int maxHeight = (mMapRealHeight + (tileSize - 4)) / tileSize;
        // Scan radius in tiles around the target; a width under one tile gives 1, a 3 by 3 block.
        int rx = DisplayMap.mWidth / tileSize + 1;
        int ry = DisplayMap.mHeight / tileSize + 1;
		mBkMapList = new int[maxWidth, maxHeight];
		mBkMapList.Initialize();

        // Tile holding the focus point, loaded first so the view fills before the loading screen
        // closes.
        int cx = DisplayMap.mFocusX / tileSize;
        int cy = DisplayMap.mFocusY / tileSize;
        int i = cx;
        int j = cy;

        bool mapLocalJudge;
        // Two map names read tiles from the asset path; all others go through a cache folder
        // filled from the server.
        if (DisplayMap.mMapName == "xhc" || DisplayMap.mMapName == "bianjingxd")
        {
            mapLocalJudge = true;
        }
        else {
            mapLocalJudge = false;
        }
        string mapPath;
        string mapFile;
        string serverFileUrl;
        WWW serverFileWWW;
        if (mapLocalJudge)
        {
            mapPath = Global.ASSERT_PATH + "af/map/" + DisplayMap.mMapName + "/";
            // The file name is row then column joined as text, so j 1 and i 12 give "112.af".
            mapFile = mapPath + j + i + ".af";
        }
        else {
            mapPath = Global.APP_Path + "/cache" + Global.AF_PATH + "af/map/" + DisplayMap.mMapName + "/";
            mapFile = mapPath + j + i + ".af";

            // Downloads only when the cached file is absent, so each tile is fetched at most once
            // per cache.
            if (!File.Exists(mapFile))
            {
                serverFileUrl = Global.serverRes + Global.INTER_MAP_PATH + "af/map/" + DisplayMap.mMapName + "/" + j + i + ".af";
                serverFileWWW = new WWW(serverFileUrl);
                yield return serverFileWWW;
                DownloadServerFile(serverFileWWW, mapFile);
            }
            mapFile = "file://" + mapFile;
        }

        bundle = new WWW(mapFile);
        yield return bundle;
        mCurMapNum += 1;
        // A failed load is logged and the tile stays 0, so the streaming loop below retries it.
        if (bundle != null && (bundle.error != null)) {
            Debug.Log(mapFile + "get failed");
        }
        if (bundle != null && bundle.assetBundle != null)
        {

            MmsMap map = (MmsMap)Instantiate(mMap);
            map.transform.parent = mMapItem;
            Texture mytexture = bundle.assetBundle.mainAsset as Texture;
            map.SetTexture(mytexture);

            if (DisplayMap.mMapName == "xhc" || DisplayMap.mMapName == "bianjingxd" || DisplayMap.mMapName == "fb3" || DisplayMap.mMapName == "ttt" || DisplayMap.mMapName == "fuben1" || DisplayMap.mMapName == "zzgj" || DisplayMap.mMapName == "yjsl" || DisplayMap.mMapName == "smdl")
            {
                // 512-tile textures are centred in their cell at native size.
                map.transform.localPosition = new Vector3(i * tileSize + mytexture.width / 2, -j * tileSize - mytexture.height / 2, -0.1f);
                map.transform.localScale = new Vector3(mytexture.width, mytexture.height, 1);
            }
            else
            {
                // 1024-tile textures are scaled by two, so a 512 texture fills its 1024 cell; the
                // last column and row are then resized by fixMapPositionScale.
                map.transform.localPosition = new Vector3(i * tileSize + mytexture.width, -j * tileSize - mytexture.height, -0.1f);
                map.transform.localScale = new Vector3(mytexture.width * 2, mytexture.height * 2, 1);
                fixMapPositionScale(map, i, j, maxWidth, maxHeight);
            }
            mBkMapList[i, j] = 1;

            bundle.assetBundle.Unload(false);
        }
        bundle = null;
        yield return null;

        LoadedAll();
        // The delay lets the first tile and thumbnail render before CloseLoading hides the loading
        // UI.
        Invoke("CloseLoading", 0.3f);

        // Every half second recentres on the target's tile and loads any tile in the window still
        // marked 0.
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (DisplayMap.mTarget != null)
            {
                cx = DisplayMap.mTarget.mPixelPositionX / tileSize;
                cy = DisplayMap.mTarget.mPixelPositionY / tileSize;
            }

            // Out-of-range tiles are skipped by the bounds check, so the window can extend past
            // the map edge.
            for (int x = cx - rx; x <= cx + rx; x++)
            {
                for (int y = cy - ry; y <= cy + ry; y++)
                {
                    if (x < 0 || x >= maxWidth || y < 0 || y >= maxHeight)
                    {
                        continue;
                    }
                    int tileState = -1;
                    try
                    {
                        tileState = mBkMapList[x, y];
                    }
                    catch
                    {
                        tileState = -1;
                    }
                    // Only unloaded tiles load; loaded ones are never released while the coroutine
                    // runs.
                    if (tileState == 0)
                    {

                        bool mapLocalJudgeK = false;
                        if (DisplayMap.mMapName == "xhc" || DisplayMap.mMapName == "bianjingxd")
                        {
                            mapLocalJudgeK = true;
                        }
                        if (mapLocalJudgeK)
                        {
                            mapPath = Global.ASSERT_PATH + "af/map/" + DisplayMap.mMapName + "/";
                            mapFile = mapPath + y + x + ".af";
                        }
                        else
                        {
                            mapPath = Global.APP_Path + "/cache" + Global.AF_PATH + "af/map/" + DisplayMap.mMapName + "/";
                            mapFile = mapPath + y + x + ".af";
                            if (!File.Exists(mapFile))
                            {
                                serverFileUrl = Global.serverRes + Global.INTER_MAP_PATH + "af/map/" + DisplayMap.mMapName + "/" + y + x + ".af";
                                serverFileWWW = new WWW(serverFileUrl);
                                yield return serverFileWWW;
                                DownloadServerFile(serverFileWWW, mapFile);
                            }
                            mapFile = "file://" + mapFile;
                        }

                        bundle = new WWW(mapFile);
                        yield return bundle;
                        if (bundle != null && (bundle.error != null))
                        {
                            // A failed tile stays 0 and is retried on a later pass.
                            continue;
                        }
                        if (bundle.assetBundle != null)
                        {
                            MmsMap map = (MmsMap)Instantiate(mMap);
                            map.transform.parent = mMapItem;
                            Texture mytexture = bundle.assetBundle.mainAsset as Texture;
                            map.SetTexture(mytexture);
                            if (DisplayMap.mMapName == "xhc" || DisplayMap.mMapName == "bianjingxd" || DisplayMap.mMapName == "fb3" || DisplayMap.mMapName == "ttt" || DisplayMap.mMapName == "fuben1" || DisplayMap.mMapName == "zzgj" || DisplayMap.mMapName == "yjsl" || DisplayMap.mMapName == "smdl") 
                            {
                                map.transform.localPosition = new Vector3(x * tileSize + mytexture.width / 2, -y * tileSize - mytexture.height / 2, -0.1f);
                                map.transform.localScale = new Vector3(mytexture.width, mytexture.height, 1);
                            }
                            else
                            {
                                map.transform.localPosition = new Vector3(x * tileSize + mytexture.width, -y * tileSize - mytexture.height, -0.1f);
                                map.transform.localScale = new Vector3(mytexture.width * 2, mytexture.height * 2, 1);
                                fixMapPositionScale(map, x, y, maxWidth, maxHeight);
                            }
                            mBkMapList[x, y] = 1;

                            bundle.assetBundle.Unload(false);
                            bundle = null;
                            // Yields a frame after each new tile so several loads in one pass are
                            // spread over frames.
                            yield return null;
                        }

                    }
                }
            }
        }

	}

    /// <summary>
    /// Resizes edge tiles of a 1024-tile map to the part of the map they cover: for width 4800 and
    /// i 4, half width 2400 minus 2048 is 352, rounded up to 512, so the tile is 1024 wide at x
    /// 4096 + 512; for width 4400, 152 rounds to 256, giving 512 wide at x 4352.
    /// </summary>
    void fixMapPositionScale(MmsMap map, int i, int j, int maxWidth, int maxHeight)
    {
        if (i == maxWidth - 1)
        {
            int halfWidth = (mMapRealWidth + 1) / 2;
            int restWidth = halfWidth - 512 * i;
            restWidth = Mathf.NextPowerOfTwo(restWidth);
            if (restWidth > 512)
            {
                restWidth = 512;
            }
            int newWidth = restWidth * 2;
            Vector3 tempScale = map.transform.localScale;
            map.transform.localScale = new Vector3(newWidth, tempScale.y, tempScale.z);
            Vector3 tempPosition = map.transform.localPosition;
            map.transform.localPosition = new Vector3(i * 1024 + restWidth, tempPosition.y, tempPosition.z);
        }
        if (j == maxHeight - 1)
        {
            int halfHeight = (mMapRealHeight + 1) / 2;
            int restHeight = halfHeight - 512 * j;
            restHeight = Mathf.NextPowerOfTwo(restHeight);
            if (restHeight > 512)
            {
                restHeight = 512;
            }
            int newHeight = restHeight * 2;
            Vector3 tempScale = map.transform.localScale;
            map.transform.localScale = new Vector3(tempScale.x, newHeight, tempScale.z);
            Vector3 tempPosition = map.transform.localPosition;
            map.transform.localPosition = new Vector3(tempPosition.x, -j * 1024 - restHeight, tempPosition.z);
        }
    }
    /// <summary>
    /// Looks up the loading panel's "7_Load" child and "2_LoadingBar" panel; the bar panel is what
    /// Update and LoadedAll move.
    /// </summary>
    public void SetLoadingBar()
    {
        //lodingbar
        UIMsgReceive uiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        if (uiMsgReceive != null && uiMsgReceive.loadingPanel != null)
        {
            mLoadText = uiMsgReceive.loadingPanel.transform.FindChild("7_Load").gameObject;
            if (mLoadText != null)
            {
                mLoadText.SetActive(true);
                UISprite loadSprite = mLoadText.GetComponent<UISprite>();
                if (loadSprite != null)
                {
                    loadSprite.spriteName = "jiazaidt";
                }
            }
            
            if(uiMsgReceive.loadingPanel!=null){
                Transform loadingBar = uiMsgReceive.loadingPanel.transform.FindChild("2_LoadingBar");
                if(loadingBar!=null){
                    mLoadingBarPanel = loadingBar.GetComponent<UIPanel>();
                }
            }
        }

    }
    /// <summary>
    /// A map change just tells the UI to show the map; the first entry hides the login UI, bulletin
    /// and loading animation, and sets up the experience bar before marking the scene in game.
    /// </summary>
    public void CloseLoading()
    {
        if (DisplayMap.ChangeMapLoading)
        {
            DisplayMap.ChangeMapLoading = false;
            InterSource.Msgparam sendMsg = new InterSource.Msgparam();
            sendMsg.msgType = (int)UI_Msg_Type.DisplayMap;
            Global.mUIReceive.SendMessage("uiToui", sendMsg);
        }
        else 
        {
            if (_LoginController.BullentinPanel.activeSelf)
            {
                _LoginController.BullentinPanel.SetActive(false);
            }
            InterSource.Msgparam sendMsg = new InterSource.Msgparam();
            sendMsg.msgType = (int)UI_Msg_Type.ShowLoginUI;
            sendMsg.param = false;
            Global.mUIReceive.SendMessage("uiToui", sendMsg);
            sendMsg.msgType = (int)UI_Msg_Type.ControlLoadGif;
            sendMsg.param = false;
            Global.mUIReceive.SendMessage("uiToui", sendMsg);
            if (DisplayMap.mIsFirstInGame)////注意一下顺序
            {
                sendMsg.msgType = (int)UI_Msg_Type.LeftMenuTopActive;
                Global.mUIReceive.SendMessage("uiToui", sendMsg);
            }
            if (DisplayMap.ChangeCameraSize) 
            {
                LoginController.startChange = true;
            }
            ExpSave = Global.mInterClient.mMainCharacter.mExperience;
            mExpNext = Global.mInterClient.mMainCharacter.mExperienceNext;
            EXP.ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience + "/" + Global.mInterClient.mMainCharacter.mExperienceNext;
            if (mExpNext != 0)
            {
                // The bar width is 950 times the progress ratio, for example 300 of 1000 gives
                // 285, with a floor of 0.01; a zero next value leaves the bar unchanged.
                float expScale = 950f * ((float)ExpSave / (float)mExpNext);
                expScale = expScale < 0.01f ? 0.01f : expScale;
                EXP.ExpSprite.transform.localScale = new Vector3(expScale, 8, 1);
            }
            isingame = true;
            // Frees assets and memory left from the login and loading screens once the scene is
            // shown.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        // Marks loading finished on both paths.
        initflag = 2;
    }
}
