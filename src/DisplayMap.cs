/// <summary>
/// The map being shown: its layers, the main player, its sizes, focus and loading flags.
/// </summary>
public class DisplayMap
{
    public static DisplayLayer mLayerMid;
    public static DisplayObjectPlayer mTarget;
    public static NetLoaderAnimation mAnimLoader = new NetLoaderAnimation();
    public static DisplayAnim mDieAnimLoader;
    //地表：显示地图的 DisplayGround
    public static DisplayGround mGround;
    public static int mLogicWidth;
    public static int mLogicHeight;
    // The view: half its width and height in pixels at camera size 1 (a 960x640 screen).
    public static int mWidth = 480;
    public static int mHeight = 320;
    public static int mFocusX;
    public static int mFocusY;
    public static int mSceneCharactersNum;
    public static string mMapName;
    public static string mServerId = string.Empty;
    public static string mServerName = string.Empty;
    public static bool mIsAutoLogin;
    public static bool ChangeMapLoading;
    public static bool mIsFirstInGame = true;
    public static bool ChangeCameraSize;

    /// <summary>
    /// The map's data has arrived: the ground takes its size and shows the loading bar.
    /// </summary>
    public static void TheInit(DisplayMapData data)
    {
        mGround.TheInit(data);
    }
}
