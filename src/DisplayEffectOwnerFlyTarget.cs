/// <summary>
/// A cast on the owner, then a projectile that flies to the target object.
/// </summary>
public class DisplayEffectOwnerFlyTarget : DisplayEffectMCOwner {
    public void Display_EffectOwnerFlyTarget(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
