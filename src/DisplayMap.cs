/// <summary>
/// The map being shown: its layers, the main player, its sizes, focus and loading flags.
/// </summary>
public class DisplayMap
{
    public static DisplayLayer mLayerMid;
    public static DisplayObjectPlayer mTarget;
    public static NetLoaderAnimation mAnimLoader;
    public static DisplayAnim mDieAnimLoader;
    public static DisplayGround mGround;
    public static int mLogicWidth;
    public static int mLogicHeight;
    public static int mWidth;
    public static int mHeight;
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

    public static void TheInit(DisplayMapData data)
    {
        mLogicWidth = data.mLogicWidth;
        mLogicHeight = data.mLogicHeight;
        mWidth = mLogicWidth * MapParam.mBlockWidth;
        mHeight = mLogicHeight * MapParam.mBlockHeight;
        if (mGround != null)
        {
            mGround.TheInit(data);
        }
    }
}
