/*
 * A frame-animation effect that attaches itself to its owner player through add_effect. It
 * advances at most one base frame per 0.04 seconds of real time and catches up on longer frames.
 * On teardown it detaches from the owner.
 */
using UnityEngine;

public class DisplayEffectLevelUp : DisplayEffectMC {
    public bool isAddEffect = true;
    private float Sp_time = 0.0f;
    private float mTick = 0.0f;

    //上一次调用update时间间隔
    private float mGap = 0.04f;

    public void Display_EffectLevelUp(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }

    public override void TheInit() {
        base.TheInit();

        // When isAddEffect is false, the effect is never attached to a player.
        if (!isAddEffect) {
            return;
        }

        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            mCurrentDir = playerRole.mPlayer.mCurrentDir;
            playerRole.add_effect(this);
        }
    }

    public override void TheUpdate() {
        Sp_time += Time.deltaTime;
        // For example, a frame of 0.1 seconds starting from mTick 0 runs steps at 0, 0.04 and
        // 0.08, which makes three base updates.
        while (mTick < Sp_time) {
            base.TheUpdate();
            mTick += mGap;
        }
    }

    public override void DestroyTheEnd() {
        // The owner is looked up again at teardown. If it has since left the map, the removal is
        // skipped.
        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            playerRole.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
