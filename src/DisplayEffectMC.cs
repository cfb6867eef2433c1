/*
 * A frame-animation effect, used as the base for the positioned and flying effects.
 * Display_EffectMC stores the resource variant and sets one loop. TheInit loads
 * "e/{resID}/{mResID}" from DisplayMap's shared loader, with the loader's flag set for resIDs 602
 * and 10000. TheUpdate advances the frame and counts full passes, and it completes the effect when
 * the loops run out. Draw is called with pixel coordinates. It picks the atlas index for the
 * current direction and frame, places and mirrors EffectObj, and shows the frame through ChangeIm.
 */
using UnityEngine;
using InterSource;

/// <summary>
/// 长轴动画类
/// </summary>
public class DisplayEffectMC : DisplayEffect {
    public DisplayAnim mAnim;//动画控制器
    public int mResID;//显示的类型
    /// <summary>
    /// Counts the passes still to play. It drops by one per full pass, unless mLoopLock is set.
    /// Reaching zero completes the effect.
    /// </summary>
    public int mLoop;//回调一次减去一次
    public int mCurrentDir;//当前方向
    public int mCurrentFrame;//当前帧
    public bool mLoopLock;//锁死循环，用于技能动画啊

    public tk2dSprite EffectObj;
    /// <summary>
    /// Shifts the drawn sprite. It is only changed for the object named "MoFaDun".
    /// </summary>
    private Vector2 offset = Vector2.zero;


    /// <summary>
    /// 显示动画类
    /// </summary>
    /// <param name="param"></param>
    /// <param name="resID"></param>
    public void Display_EffectMC(Eff param, int resID) {
        mResID = resID;
        mLoop = 1;

        Display_Effect(param);
    }

    public override void TheInit() {
        bool IsGlobalPreInit = false;

        // Keyed on mParam.resID. The factory has already replaced a resID of zero or less with
        // skill_type.
        switch (mParam.resID) {
            case 602:
            //升级
            case 10000:
                //注目坐骑
                IsGlobalPreInit = true;
                break;
            default:
                break;
        }

        if (DisplayMap.mAnimLoader != null) {
            mAnim = DisplayMap.mAnimLoader.LoadAnim("e/" + mParam.resID.ToString() + "/" + mResID.ToString(), IsGlobalPreInit);
        }
    }

    public override void DestroyTheEnd() {
        base.DestroyTheEnd();
    }

    public override void TheUpdate() {
        if (!mPlayFlag) {
            return;
        }

        if (mAnim != null)
        {
            mCurrentFrame++;
            // For example, with 8 frames and mLoop 1, the frame goes to 8, mLoop becomes 0 and the
            // effect completes. mCurrentFrame stays at 8. With mLoop 2, the first pass instead
            // resets the frame to 0.
            if (mCurrentFrame >= mAnim.mFrameCount) //完全播放小动作，播放下一个动作
            {
                // While mLoopLock is set, the animation repeats without limit. Draw sets mLoopLock
                // from the player's mMofadun flag.
                if (!mLoopLock) {
                    mLoop--;
                }
                if (mLoop <= 0) {
                    dispatchComplete(EffectObj);
                }
                else {
                    mCurrentFrame = 0;
                }
            }
        }
    }

    public virtual void Draw(DisplayPixesObject owner, int x, int y) {
        if (!mPlayFlag) {
            return;
        }
        int tmp_index = 0;
        if (mAnim != null) {
            // When no sprite has been assigned yet, the owner's effect sprite is used.
            if (EffectObj == null && owner.mEffect != null) {
                EffectObj = owner.mEffect;
            }

            int direction = mCurrentDir;

            tmp_index = mAnim.GetIndex(direction, mCurrentFrame);
            if (tmp_index >= 0 && mAnim.GetGameObjectLocal() != null)	//tmp_index为负代表无效值，故不能去绘制
            {
                int natual_width = mAnim.mVDD.getPX(tmp_index);
                int natual_height = mAnim.mVDD.getPy(tmp_index);
                int mEffectDeltaX = 24 - (int)((24 - natual_width) * MapParam.SkillScale);
                int mEffectDeltaY = 16 - (int)((16 - natual_height) * MapParam.SkillScale);
                // Mirrored when the direction is above 4 or the resID is 10000. The x offset is
                // then reflected around the base of 24. For example, width 40 at scale 1 gives 24
                // + 16 = 40 and then 40 - 32 = 8.
                if (direction > 4 || mParam.resID == 10000) {
                    EffectObj.gameObject.transform.localPosition = new Vector3(x + mEffectDeltaX, y - mEffectDeltaY, -0.003f);
                    EffectObj.gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
                    mEffectDeltaX += (int)((24 - natual_width) * 2.0f * MapParam.SkillScale);
                }
                else {
                    EffectObj.gameObject.transform.localEulerAngles = Vector3.zero;
                }

                if (EffectObj.gameObject.name == "MoFaDun" && owner != null) {
                    DisplayObjectPlayer player = (DisplayObjectPlayer)owner;
                    mLoopLock = player.mMofadun;

                    // In actions 11 and 12, the shield is raised by 13.
                    if ((player.mPlayer.Action == 11) || (player.mPlayer.Action == 12)) {
                        offset = new Vector2(0, 13);
                    }
                    else {
                        offset = Vector2.zero;
                    }
                }

                // Resources 409 and 412 get z -0.15. Every other resource gets z -50.
                if (mParam.resID != 409 && mParam.resID != 412) {
                    EffectObj.transform.localPosition = new Vector3(x + mEffectDeltaX + offset.x, y - mEffectDeltaY + offset.y, -50);
                }
                else {
                    EffectObj.transform.localPosition = new Vector3(x + mEffectDeltaX + offset.x, y - mEffectDeltaY + offset.y, -0.15f);
                }
                ChangeIm(mAnim.GetGameObjectLocal(), tmp_index, EffectObj);
            }
        }
    }
    /// <summary>
    /// 帧动画（技能特效）动画效果现实
    /// </summary>
    /// <param name="atlasData"></param>
    /// <param name="id"></param>
    /// <param name="Effect"></param>
    public void ChangeIm(tk2dSpriteCollectionData atlasData, int id, tk2dSprite Effect) {
        if (atlasData == null || Effect == null) {
            return;
        }

        // The scale is reset only when the atlas changes.
        if (Effect.Collection != atlasData) {
            Effect.Collection = atlasData;
            Effect.transform.localScale = new Vector3(MapParam.mScale_Size, MapParam.mScale_Size, 1.0f);
        }

        // The id is checked as a sprite index, and the sprite is then set by the name
        // id.ToString().
        if (atlasData.IsValidSpriteId(id)) {
            Effect.SetSprite(id.ToString());
        }

        if (!Effect.gameObject.activeSelf) {
            Effect.gameObject.SetActive(true);
        }
    }
}
