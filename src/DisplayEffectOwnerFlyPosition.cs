/// <summary>
/// A cast on the owner, then a projectile that flies to a tile.
/// </summary>
public class DisplayEffectOwnerFlyPosition : DisplayEffectMCOwner {
    public void Display_EffectOwnerFlyPosition(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
