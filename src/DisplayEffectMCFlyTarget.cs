/*
 * A version of the flying effect that follows a target player. The destination comes from the
 * target's MoveX and MoveY, raised 30 px, and it is refreshed on every update, so the path bends
 * toward a moving target. The facing direction is taken from the owner. If the target is not
 * found, the destination from paramX and paramY stays in place.
 */
using UnityEngine;

/// <summary>
/// 飞向目标的子弹
/// </summary>
public class DisplayEffectMCFlyTarget : DisplayEffectMCFlyPosition {
    public void Display_EffectMCFlyTarget(Eff param, int resID) {
        Display_EffectMCFlyPosition(param, resID);
    }

    public override void TheInit() {
        base.TheInit();

        //获取目标
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        if (target != null) {
            // The first aim has the same 30 px lift as the aim refreshed in TheUpdate.
            mDestX = target.MoveX() * MapParam.mBlockWidth;
            mDestY = target.MoveY() * MapParam.mBlockHeight - 30;
        }

        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            mCurrentDir = playerRole.mPlayer.mCurrentDir;
        }
    }

    public override void TheUpdate() {
        if (!mPlayFlag) {
            return;
        }

        // Refreshed before the base update advances the step, so each drawn position uses the
        // latest target cell.
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        if (target != null) {
            mDestX = target.MoveX() * MapParam.mBlockWidth;
            mDestY = target.MoveY() * MapParam.mBlockHeight - 30;
        }


        base.TheUpdate();
    }

    public override void Draw(DisplayPixesObject owner, int x, int y) {
        // Draws exactly as the base flying effect does.
        base.Draw(owner, x, y);
    }
}
