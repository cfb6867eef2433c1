/// <summary>
/// A cast on the owner and an animation on the target object.
/// </summary>
public class DisplayEffectOwnerTarget : DisplayEffectMCOwner {
    public void Display_EffectOwnerTarget(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
