using UnityEngine;

/// <summary>
/// The magic shield on its caster, drawn on the caster's own sprite named "MoFaDun" (made the first
/// time), so that DisplayEffectMC.Draw loops it for as long as the caster keeps mMofadun.
/// </summary>
public class DisplayEffectMoFaDun : DisplayEffectMCOwner {
    public void Display_EffectMoFaDun(Eff param, int resID) {
        Display_EffectMCOwner(param, resID);
    }

    public override void TheInit() {
        base.TheInit();

        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            Transform shield = playerRole.transform.FindChild("MoFaDun");
            if (shield == null) {
                GameObject obj = new GameObject("MoFaDun");
                obj.transform.parent = playerRole.transform;
                obj.AddComponent<tk2dSprite>();
                shield = obj.transform;
            }
            EffectObj = shield.GetComponent<tk2dSprite>();
        }
    }
}
