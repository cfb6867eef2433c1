/*
 * A frame-animation effect drawn at a fixed map cell taken from paramX and paramY. When
 * isAddEffect is true, TheInit takes a pooled GameObject, puts it under the game receiver at the
 * cell's pixel position, links its DisplayEffectMapFly to this effect and starts playback.
 * TheUpdate draws at the stored position. Just before the final pass would complete, it hands the
 * pooled object back, and then it advances the animation through the base class.
 */
using UnityEngine;

/// <summary>
/// 雷神
/// </summary>
public class DisplayEffectMCAirPosition : DisplayEffectMC {
    public DisplayObjectEffect mObj = new DisplayObjectEffect();
    public Vector3 TargetTransform;
    public bool isAddEffect = true;//for huoqiang
    GameObject Effect = null;
    DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
    public void Display_EffectMCAirPosition(Eff param, int resID) {
        Display_EffectMC(param, resID);
    }

    int mStep = 0;
    int mStepCount = 10;
    public override void TheInit() {
        base.TheInit();
        if (isAddEffect) {
            Effect = GameMsgReceive.AttackEffectGetPoor();
            Effect.transform.parent = Global.mGameReceive.transform;
            Vector3 targetVec = new Vector3(mParam.paramX * MapParam.mBlockWidth, mParam.paramY * MapParam.mBlockHeight, -200);
            Effect.transform.localPosition = targetVec;
            TargetTransform = targetVec;

            tk2dSprite mAttackEffect = Effect.GetComponent<tk2dSprite>();

            mMapFly = Effect.GetComponent<DisplayEffectMapFly>();
            mMapFly._MCAirPosition = this;
            EffectObj = mAttackEffect;

            base.start();
        }
    }

    public override void TheUpdate() {
        if (isAddEffect) {
            // The stored y goes through Draw, which negates it before the base draw. So a cell y
            // maps to a negative local y.
            Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        }

        mStep += 1;

        // This tests the base completion condition one step early. For example, with 10 frames,
        // mCurrentFrame 9 and mLoop 1, the object is pooled here, and the base update then reaches
        // frame 10 and completes the effect.
        if (mCurrentFrame + 1 >= mAnim.mFrameCount && isAddEffect && !mLoopLock && mLoop - 1 <= 0 && Effect != null) {
            Effect.SetActive(false);
            GameMsgReceive.AttackEffetAddPoor(Effect);
            Effect = null;
        }
        base.TheUpdate();
    }

    public override void Draw(DisplayPixesObject owner, int x, int y) {
        int mapY = 0;

        if (isAddEffect) {
            mapY = (int)TargetTransform.y;
        }
        else {
            // With isAddEffect false, the double negation passes the caller's y through unchanged.
            mapY = -y;
        }

        base.Draw(owner, x, -mapY);
    }

    public override void DestroyTheEnd() {
        mObj = null;

        base.DestroyTheEnd();
    }
}
