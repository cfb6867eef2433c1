/// <summary>
/// A cast on the owner, then an animation at a tile.
/// </summary>
public class DisplayEffectWaitFlyPosition : DisplayEffectMCOwner {
    public void Display_EffectWaitFlyPosition(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
