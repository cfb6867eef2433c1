/// <summary>
/// The same as DisplayEffectWaitFlyPosition: a cast on the owner, then a projectile to a tile.
/// </summary>
public class DisplayEffectWaitFlyP : DisplayEffectWaitFlyPosition {
    public void Display_EffectWaitFlyP(Eff param) {
        Display_EffectWaitFlyPosition(param);
    }
}
