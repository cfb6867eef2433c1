/*
 * Plays a death animation over a target player, one frame per fixed time step, and then destroys
 * its own GameObject. Start takes the shared animation loader and the shared death animation from
 * DisplayMap. Init loads that animation only when none is cached yet. Update turns elapsed real
 * time into whole steps of mGap seconds and shows frames 1 to 9 in turn. At each step it scales
 * and places the sprite next to the target, and at frame 3 it hides the target's name and
 * clothing. The object destroys itself after frame 9, or as soon as the target is gone, inactive
 * or has an mState other than 7.
 */
using UnityEngine;
using System;
using InterSource;

public class DisplayDieEffect : MonoBehaviour {
    public DisplayObjectPlayer mTarget;
    public tk2dSprite mEffect;//动画精灵
    NetLoaderAnimation mLoader;//加载器
    DisplayAnim mAnim;
    /// <summary>
    /// Frame index runs from 1 to 9. After frame 9 is shown, the increment to 10 ends the effect.
    /// </summary>
    private int DieEffectFrame = 1;
    Vector3 mStartPosition;

    /// <summary>
    /// Sp_time holds the total real time elapsed. mTick holds the time already used up in mGap
    /// steps. The gap between them decides how many frames to show this Update.
    /// </summary>
    private float Sp_time = 0.0f;
    private float mTick = 0.0f;

    //上一次调用update时间间隔
    private float mGap = 0.14f;

    void Start() {
        mLoader = DisplayMap.mAnimLoader;
        //加载动画
        mAnim = DisplayMap.mDieAnimLoader;
        mStartPosition = this.transform.localPosition;
        Init();
    }

    void Init() {
        if (mAnim == null) {
            // The load is kept on DisplayMap too, so later instances share it.
            mAnim = DisplayMap.mDieAnimLoader = mLoader.LoadAnim("sw/1/0", false);
        }
    }

    void Update() {
        Sp_time += Time.deltaTime;
        // Catches up by whole steps, so the playback speed does not depend on the frame rate. For
        // example, with mTick 0 and Sp_time 0.3, steps run at 0, 0.14 and 0.28, which makes three
        // frames. mTick still advances while the animation or its atlas is null, so loading time
        // is skipped and not replayed.
        while (mTick < Sp_time) {
            if (mAnim != null) {
                //帧动画获得gameobject
                tk2dSpriteCollectionData atlasData = mAnim.GetGameObject();
                if (atlasData != null) {
                    if (mEffect.Collection != atlasData) {
                        mEffect.Collection = atlasData;
                    }

                    mEffect.SetSprite(DieEffectFrame);

                    //技能的大小
                    int natual_width = mAnim.mVDD.getPX(DieEffectFrame);
                    int natual_height = mAnim.mVDD.getPy(DieEffectFrame);
                    // The offset is measured from a 24x16 base and scaled by SkillScale. For
                    // example, a frame width of 40 at scale 0.5 gives 24 - (int)(-16 * 0.5) = 32.
                    int mEffectDeltaX = 24 - (int)((24 - natual_width) * MapParam.SkillScale);
                    int mEffectDeltaY = 16 - (int)((16 - natual_height) * MapParam.SkillScale);

                    if (mTarget != null && mTarget.mPlayer != null) {
                        float scale = 1;
                        // From frame 3 onward, the target's name text is empty and its clothing
                        // sprite is inactive.
                        if (DieEffectFrame == 3) {
                            mTarget.mTextName.text = string.Empty;
                            mTarget.Clothing_sprite.gameObject.SetActive(false);
                        }

                        // The target's dress animation for its current action comes from set 0 of
                        // mDressCache. Without it, scale stays 1.
                        if (mTarget.mPlayer != null && mTarget.mPlayer.mDressCache[0][mTarget.mPlayer.mCurrentAction] != null) {
                            DisplayAnim anim = mTarget.mPlayer.mDressCache[0][mTarget.mPlayer.mCurrentAction];
                            if (anim != null && anim.mVDD != null) {
                                int width = (int)(anim.mVDD.getmaxWidth() * 0.8f);
                                // The scale matches the effect to 80% of the target's widest dress
                                // frame. For example, a dress width of 100 gives 80, and an effect
                                // width of 50 gives (80 - 50) / 50 + 1 = 1.6, which the next line then
                                // reduces to 1.4.
                                scale = (width - mAnim.mVDD.getmaxWidth()) / (float)mAnim.mVDD.getmaxWidth() + 1.0f;
                                scale = scale > 1 ? (scale - 0.2f) : scale;//需要自身调试调试效果调出此数据
                                this.transform.localScale = new Vector3(MapParam.mScale_Size * scale, MapParam.mScale_Size * scale, 1.0f);//技能显示特效
                            }
                        }

                        // A Direction above 4 mirrors the effect by turning it 180 degrees around
                        // Y. Both branches use the same position: the target's x plus its clothing
                        // sprite's x, and a z one unit less than the target's z.
                        if (mTarget.mPlayer.Direction > 4) {
                            this.transform.localPosition = new Vector3(mTarget.transform.localPosition.x + mTarget.Clothing_sprite.transform.localPosition.x, mStartPosition.y - mEffectDeltaY * scale, (mTarget.transform.localPosition.z - 1));
                            this.transform.localEulerAngles = new Vector3(0, 180, 0); //left
                        }
                        else {
                            this.transform.localEulerAngles = Vector3.zero; //right
                            this.transform.localPosition = new Vector3(mTarget.transform.localPosition.x + mTarget.Clothing_sprite.transform.localPosition.x, mStartPosition.y - mEffectDeltaY * scale, (mTarget.transform.localPosition.z - 1));

                        }
                    }
                    else {
                        // Without a live target player, the effect sits at its starting position
                        // moved by the frame offsets, at z -9.
                        this.transform.localPosition = new Vector3(mStartPosition.x + mEffectDeltaX, mStartPosition.y - mEffectDeltaY, -9f);
                    }

                    DieEffectFrame++;

                    if (DieEffectFrame > 9) {
                        // Returns at once, because the object is already being destroyed and the
                        // target check below is not needed.
                        DestroyTheEnd();
                        return;
                    }
                }
            }
            mTick += mGap;
        }

        // This is checked on every Update, even when no frame step ran. The effect only lives
        // while the target is active and in state 7.
        if (mTarget == null || !mTarget.gameObject.activeSelf || mTarget.mState != 7) {
            DestroyTheEnd();
        }
    }

    void DestroyTheEnd() {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
