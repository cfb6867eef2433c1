using UnityEngine;

/// <summary>
/// Paths and formats shared by the loaders.
/// </summary>
public class StaticData
{
    public static string ASSET_PATH = config.ASSERT_PATH;
    public static string LOAD_AF_PATH = config.AF_PATH;
    public static string MAINURL = config.MAIN_URL;
    public static TextureFormat texturefmt = config.TextureFormatMode;
}
