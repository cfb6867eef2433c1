/// <summary>
/// Which compressed texture format the device supports.
/// </summary>
public class GUIInfo
{
    public enum Support
    {
        RGB16,
        ATC,
        ETC2,
        PVRTC,
        DXT,
        ASTC,
    }

    public Support getSupportType()
    {
        return Support.RGB16;
    }
}
