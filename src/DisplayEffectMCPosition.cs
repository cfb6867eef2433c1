/// <summary>
/// An animation drawn at a tile. It is the thunder's animation (DisplayEffectMCAirPosition) under
/// the name the fire wall and the owner-and-position effects use: on its own it takes a pooled
/// sprite at paramX/paramY and plays at once; the fire wall clears isAddEffect and places it
/// itself, mForHuoqiang telling which of the five fires it is.
/// </summary>
public class DisplayEffectMCPosition : DisplayEffectMCAirPosition {
    public int mForHuoqiang;

    public void Display_EffectMCPosition(Eff param, int resID) {
        Display_EffectMCAirPosition(param, resID);
    }
}
