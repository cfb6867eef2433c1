using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings: every path and address points at this machine. The resource server's files are the
/// "res" folder beside the program; the cache is the "app" folder there.
/// </summary>
public class config
{
    public static string RES_Path = Path.Combine(AppContext.BaseDirectory, "res");
    public static string APP_Path = Path.Combine(AppContext.BaseDirectory, "app");
    public static string ASSERT_PATH = "file://" + RES_Path + "/assets/";
    public static string SERVER_RES = "file://" + RES_Path + "/server/";
    public static string MAIN_URL = "file://" + RES_Path + "/";
    public static string MAP_PATH = "";
    public static string AF_PATH = "/";
    public static string serverkey = "local";
    public static string PlatAsset = "";
    public static TextureFormat TextureFormatMode = TextureFormat.RGB565;
    // The account servers behind client.php, tried in this order.
    public static string LOGIN_IPS = "127.0.0.1:18081,127.0.0.1:18080";
    // The port the account server listens at: the second address above.
    public static int ACCOUNT_PORT = 18080;
}
