/// <summary>
/// Game events that the display layer listens to.
/// </summary>
public class InterSourceEvent
{
    public delegate void InterSourceHandler(object param);

    public static event InterSourceHandler MAPDATALOADOK;

    public static void RaiseMapDataLoadOk(object param)
    {
        if (MAPDATALOADOK != null)
        {
            MAPDATALOADOK(param);
        }
    }
}
