/// <summary>
/// A cast on the owner, then a projectile to the target object.
/// </summary>
public class DisplayEffectWaitFlyT : DisplayEffectMCOwner {
    public void Display_EffectWaitFlyT(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
