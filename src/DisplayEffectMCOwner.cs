/// <summary>
/// An animation drawn on its caster.
/// </summary>
public class DisplayEffectMCOwner : DisplayEffectMC {
    public void Display_EffectMCOwner(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }
}
