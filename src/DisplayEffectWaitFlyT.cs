/// <summary>
/// A cast on the owner, then, once it is over, a projectile that homes on the target object.
/// </summary>
public class DisplayEffectWaitFlyT : DisplayEffectOwnerFlyTarget {
    public void Display_EffectWaitFlyT(Eff param) {
        Display_EffectOwnerFlyTarget(param);
        mWait = true;
    }
}
