/// <summary>
/// The charge animation on its caster.
/// </summary>
public class DisplayEffectYeManChongZhuang : DisplayEffectMCOwner {
    public void Display_EffectYeManChongZhuang(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
