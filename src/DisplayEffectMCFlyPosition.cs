/*
 * A frame-animation effect that travels in a straight line. It starts at the owner's cell raised
 * by 30 px and ends at the cell given by paramX and paramY, over mStepCount steps (10). The
 * animation frames loop without limit. The effect completes on step count, not on loop count. Draw
 * works out the position in between and sets the animation's rotation to match the direction of
 * travel.
 */
using UnityEngine;

/// <summary>
/// 飞向某个坐标的特效
/// </summary>
public class DisplayEffectMCFlyPosition : DisplayEffectMC {
    public DisplayObjectEffect mObj = new DisplayObjectEffect();
    public DisplayEffectMapFly mObjFly;
    public int mStep;//步数
    public int mStepCount;//要走这么个步数
    public int mSourceX;//开始的坐标
    public int mSourceY;
    public int mDestX;//目标的像素坐标
    public int mDestY;


    public void Display_EffectMCFlyPosition(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }

    public override void TheInit() {
        mStep = 0;
        mStepCount = 10;
        mSourceX = 0;
        mSourceY = 0;

        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (playerRole != null) {
            mSourceX = playerRole.mLogicPositionX * MapParam.mBlockWidth;
            // The start point is 30 px above the owner's cell. Without an owner, it is (0,0).
            mSourceY = playerRole.mLogicPositionY * MapParam.mBlockHeight - 30;
        }
        mDestX = mParam.paramX * MapParam.mBlockWidth;
        mDestY = mParam.paramY * MapParam.mBlockHeight;

        // Links the display object back to this effect before the base loads the animation.
        mObj.mEffect = this;
        base.TheInit();
    }

    public override void DestroyTheEnd() {
        mObj = null;

        base.DestroyTheEnd();
    }

    public override void TheUpdate() {
        if (!mPlayFlag) {
            return;
        }

        mCurrentFrame++;
        // Frames wrap only after mAnim.mLoaded. Until then the counter keeps growing.
        if (mAnim.mLoaded && mCurrentFrame >= mAnim.mFrameCount)	//完全播放小动作，播放下一个动作
        {
            mCurrentFrame = 0;
        }

        mStep++;
        // For example, with 10 steps, the effect completes on the 10th update after start.
        if (mStep >= mStepCount) {
            dispatchComplete(EffectObj);
        }
    }

    public override void Draw(DisplayPixesObject owner, int x, int y) {
        if (!mPlayFlag) {
            return;
        }
        if (mStepCount < 1) {
            mStepCount = 1;
        }

        // Integer interpolation that truncates toward zero. For example, source 0, destination 100
        // and step 3 of 10 give 30.
        int positionX = (mDestX - mSourceX) * mStep / Mathf.Max(1, mStepCount);
        int positionY = (mDestY - mSourceY) * mStep / Mathf.Max(1, mStepCount);
        positionX = mSourceX + positionX;
        positionY = mSourceY + positionY;

        mAnim.mRoateEnable = true;
        // The rotation is the direction of travel in radians, plus a quarter turn.
        mAnim.mRoate = Mathf.Atan2(mDestY - mSourceY, mDestX - mSourceX) + Mathf.PI / 2.0f;

        // Map y is negated for the local position, as in the other effects.
        base.Draw(owner, positionX, -positionY);
    }
}
