/// <summary>
/// The charge (野蛮冲撞): an animation on its caster, facing the caster's way.
/// </summary>
public class DisplayEffectYeManChongZhuang : DisplayEffectMCOwner {
    public void Display_EffectYeManChongZhuang(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
