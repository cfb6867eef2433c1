/// <summary>
/// A cast on the owner and, at the same time, a projectile that homes on the target object.
/// </summary>
public class DisplayEffectOwnerFlyTarget : DisplayEffectOwnerFlyPosition {
    public void Display_EffectOwnerFlyTarget(Eff param) {
        DisplayEffectMCFlyTarget fly = new DisplayEffectMCFlyTarget();
        fly.Display_EffectMCFlyTarget(param, 2);
        Display_EffectOwnerAnd(param, fly);
    }
}
