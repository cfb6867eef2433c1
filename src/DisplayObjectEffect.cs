/// <summary>
/// An effect placed on the map by itself, at a tile position.
/// </summary>
public class DisplayObjectEffect
{
    public DisplayEffect mEffect;
    public int mLogicPositionX;
    public int mLogicPositionY;

    public void set_position(int x, int y)
    {
        mLogicPositionX = x;
        mLogicPositionY = y;
    }
}
