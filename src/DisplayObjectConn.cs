using UnityEngine;

/// <summary>
/// A map connection: where it leads and its tile.
/// </summary>
public class DisplayObjectConn : MonoBehaviour
{
    public string mDesName;
    public int mX;
    public int mY;

    public void SetMapConnData(string desname, int x, int y)
    {
        mDesName = desname;
        mX = x;
        mY = y;
        transform.localPosition = new Vector3(x * MapParam.mBlockWidth, -y * MapParam.mBlockHeight, 0);
    }
}
