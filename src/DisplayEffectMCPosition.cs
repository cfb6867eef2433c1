/// <summary>
/// An animation drawn at a tile, such as one fire of the fire wall.
/// </summary>
public class DisplayEffectMCPosition : DisplayEffectMC {
    public int mForHuoqiang;
    public bool isAddEffect = true;

    public void Display_EffectMCPosition(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }
}
