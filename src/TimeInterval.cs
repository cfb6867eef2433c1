/*
 * StartTime resets and restarts a Stopwatch, and GetTime returns its elapsed milliseconds cast to
 * int.
 */
using System.Diagnostics;

/// <summary>
/// Wall-clock milliseconds since StartTime.
/// </summary>
public class TimeInterval
{
    private Stopwatch mWatch = new Stopwatch();

    public void StartTime()
    {
        mWatch.Reset();
        mWatch.Start();
    }

    public int GetTime()
    {
        return (int)mWatch.ElapsedMilliseconds;
    }
}
