/// <summary>
/// A cast on the owner, then, once it is over, a projectile to the tile paramX/paramY.
/// </summary>
public class DisplayEffectWaitFlyPosition : DisplayEffectOwnerFlyPosition {
    public void Display_EffectWaitFlyPosition(Eff param) {
        Display_EffectOwnerFlyPosition(param);
        mWait = true;
    }
}
