/// <summary>
/// The sizes of an animation's frames.
/// </summary>
public class DisplayAnimVDD
{
    public int[] mWidths = new int[0];
    public int[] mHeights = new int[0];

    /// <summary>
    /// An index outside the array, such as the -1 DisplayAnim.GetIndex returns while unloaded,
    /// gives 0, not an exception; getPy does the same.
    /// </summary>
    public int getPX(int index)
    {
        return index >= 0 && index < mWidths.Length ? mWidths[index] : 0;
    }

    public int getPy(int index)
    {
        return index >= 0 && index < mHeights.Length ? mHeights[index] : 0;
    }

    public int getmaxWidth()
    {
        // With no frames, the widest is 0.
        int max = 0;
        foreach (int w in mWidths)
        {
            if (w > max)
            {
                max = w;
            }
        }
        return max;
    }
}
