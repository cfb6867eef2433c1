/// <summary>
/// A cast on the owner and an animation at a tile.
/// </summary>
public class DisplayEffectOwnerPosition : DisplayEffectMCOwner {
    public void Display_EffectOwnerPosition(Eff param) {
        Display_EffectMCOwner(param, 1);
    }
}
