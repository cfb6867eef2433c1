/// <summary>
/// Turns an icon id into its resource name.
/// </summary>
public class ToolsID2String
{
    public static string tran(int id)
    {
        return id.ToString();
    }
}
