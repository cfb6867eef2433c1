/// <summary>
/// A cast on the owner, then a projectile to a tile.
/// </summary>
public class DisplayEffectWaitFlyP : DisplayEffectMCOwner {
    public void Display_EffectWaitFlyP(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
