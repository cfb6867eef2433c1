/// <summary>
/// An animation drawn on its caster: it faces the caster's way and is drawn with it (the caster's
/// render), on the caster's effect sprite unless it was given another.
/// </summary>
public class DisplayEffectMCOwner : DisplayEffectMC {
    public void Display_EffectMCOwner(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }

    public override void TheInit() {
        base.TheInit();

        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            mCurrentDir = playerRole.mPlayer.mCurrentDir;
            playerRole.add_effect(this);
        }
    }

    public override void DestroyTheEnd() {
        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            playerRole.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
