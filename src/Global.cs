/*
 * Static state shared across the client: the game-server client, the UI and game receiver objects,
 * and config values copied once when the type initializes; plus helpers for textures, alerts and
 * file writes.
 */
using System.IO;
using UnityEngine;
using InterMsg;
using InterSource;

/// <summary>
/// The client's shared references and helpers.
/// </summary>
public class Global
{
    public static InterClient mInterClient;
    public static NetLoad netload;
    public static GameObject mUIReceive;
    public static GameObject mGameReceive;
    public static TextureFormat TextureFormatMode = config.TextureFormatMode;
    public static string APP_Path = config.APP_Path;
    public static string ASSERT_PATH = config.ASSERT_PATH;
    public static string INTER_MAP_PATH = config.MAP_PATH;
    public static string AF_PATH = config.AF_PATH;
    public static string serverRes = config.SERVER_RES;
    public static string serverkey = config.serverkey;
    public static string platAsset = config.PlatAsset;
    private static Texture2D mBlankBg;

    public static Texture2D byte2texture(byte[] bytes)
    {
        // LoadImage resizes the texture to the decoded image, so the starting 2x2 size does not
        // last.
        Texture2D texture = new Texture2D(2, 2, TextureFormatMode, false);
        texture.LoadImage(bytes);
        return texture;
    }

    public static Texture2D getBlankBg()
    {
        // Made on the first call; every later caller gets that same 1x1 texture.
        if (mBlankBg == null)
        {
            mBlankBg = new Texture2D(1, 1);
        }
        return mBlankBg;
    }

    public static void Alert(string text)
    {
        mUIReceive.GetComponent<UIMsgReceive>().ShowAlert(text);
    }

    public static void OpenCloseSound()
    {
        Debug.Log("sound: OpenClose");
    }

    public static void WriteBytes(string path, byte[] bytes)
    {
        // Creates any missing parent folders first, so WriteAllBytes can write there.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }
}
