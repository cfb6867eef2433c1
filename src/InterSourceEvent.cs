/// <summary>
/// Game events that the display layer listens to.
/// </summary>
public class InterSourceEvent
{
    /// <summary>
    /// Every handler gets the raiser's param unchanged.
    /// </summary>
    public delegate void InterSourceHandler(object param);

    public static event InterSourceHandler MAPDATALOADOK;
    public static event InterSourceHandler SKILLEFFECT;

    public static void RaiseMapDataLoadOk(object param)
    {
        // The null check skips raising when nothing is subscribed, because invoking a null event
        // throws NullReferenceException.
        if (MAPDATALOADOK != null)
        {
            MAPDATALOADOK(param);
        }
    }

    public static void RaiseSkillEffect(object param)
    {
        if (SKILLEFFECT != null)
        {
            SKILLEFFECT(param);
        }
    }
}
