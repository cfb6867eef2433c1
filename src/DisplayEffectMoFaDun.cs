/// <summary>
/// The magic shield animation on its caster.
/// </summary>
public class DisplayEffectMoFaDun : DisplayEffectMCOwner {
    public void Display_EffectMoFaDun(Eff param, int resID) {
        Display_EffectMCOwner(param, resID);
    }
}
