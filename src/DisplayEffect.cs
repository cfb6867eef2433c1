/*
 * Defines the base effect type and a factory that builds its subclasses. DisplayEffect holds an
 * Eff parameter, a play flag and a completion callback. Subclasses override TheInit, start,
 * TheUpdate and DestroyTheEnd. TheNewUpdate calls TheUpdate at fixed tick intervals.
 * dispatchComplete stops playback, puts Global.getBlankBg's texture on the sprite and then runs
 * the callback. DisplayEffectFactory.BuildEffect picks a subclass by skill_type, calls its setup
 * method and TheInit, and for some skills owned by the map's target it sends a message to the UI.
 */
using UnityEngine;
using InterSource;

/// <summary>
/// 特效类型
/// </summary>
public class DisplayEffect {
    public Eff mParam;//特效参数
    public bool mPlayFlag = false;//是否播放
    /// <summary>
    /// Holds the tick at which the next TheUpdate is due. Zero means no schedule yet.
    /// </summary>
    public int mNewUpdateTick = 0;//播放次数变量
    public int mNewUpdateGap = 40;//NewUpdate跳针的间隔
    public DOComplete complete = null;//播放完了之后的回调

    /// <summary>
    /// 隔几帧再更新一次
    /// </summary>
    /// <param name="tick"></param>
    public void TheNewUpdate(int tick) {
        // The first call only sets the schedule to the current tick, so no backlog builds up. For
        // example, with a gap of 40, the first call at tick 1000 runs nothing. A later call at
        // 1090 runs updates for 1000, 1040 and 1080 and leaves the schedule at 1120.
        if (mNewUpdateTick == 0) {
            mNewUpdateTick = tick;
        }

        while (mNewUpdateTick < tick) {
            // Time keeps advancing even when mParam is null, for example after DestroyTheEnd. No
            // updates are saved for later.
            if (mParam != null) {
                TheUpdate();
            }

            mNewUpdateTick += mNewUpdateGap;
        }
    }

    /// <summary>
    /// 显示特效的参数
    /// </summary>
    /// <param name="param"></param>
    public void Display_Effect(Eff param) {
        mParam = param;
    }

    internal void dispatchComplete(tk2dSprite EffectObj) {
        mPlayFlag = false;

        // Puts Global.getBlankBg's texture on the sprite's material, but only when both the
        // texture and the sprite exist.
        Texture2D texture = Global.getBlankBg();
        if (texture != null && EffectObj != null) {
            EffectObj.renderer.material.mainTexture = texture;
        }

        if (complete != null) {
            // Runs after mPlayFlag is cleared, so the callback may call start on this effect or on
            // others, as the composite effects do.
            complete();
        }

        texture = null;
    }

    internal void dispatchInit() {
    }

    public virtual void TheInit() {
    }

    public virtual void start() {
        // Only raises the flag. The TheUpdate and Draw overrides in subclasses do nothing until it
        // is set.
        mPlayFlag = true;
    }

    public virtual void TheUpdate() {
    }

    public virtual void DestroyTheEnd() {
        // Clearing mParam also stops TheNewUpdate from calling TheUpdate.
        mParam = null;
        mPlayFlag = false;
    }

    public delegate void DOComplete();
}

public class DisplayEffectFactory {
    public static DisplayEffect BuildEffect(Eff param) {
        // A resID of zero or less falls back to skill_type. DisplayEffectMC.TheInit builds its
        // load path from resID.
        if (param.resID <= 0) {
            param.resID = param.skill_type;
        }

        // One message object is shared by every branch that notifies the UI.
        Msgparam msg = new Msgparam();
        switch (param.skill_type) {
            #region
            case 402://翻滚特效
            case 406://玩家传送往地图的特效
            case 411://翻滚升级啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊啊
            case 506://翻滚的粒子
            case 103://法斗
            case 104:
            case 106:
            case 900://枪式斗气
            case 901:
            case 902:
                DisplayEffectMCOwner returnMCOwner = new DisplayEffectMCOwner();
                returnMCOwner.Display_EffectMCOwner(param, 1);
                returnMCOwner.TheInit();
                // Only when the effect's owner is the map target (DisplayMap.mTarget.mParam). The
                // message carries column 2 of the SkillParam row whose column 0 matches
                // skill_type, or 0 if no row matches.
                if (param.skill_type == 402 && param.ownerID == DisplayMap.mTarget.mParam) {
                    msg.msgType = MessageType.UI_MESSAGE_MESSAGETOUI;
                    msg.param = param.skill_type;

                    int DeltX = 0;
                    // Linear search. The first matching row wins.
                    for (int i = 0; i < SkillParam.data.GetLength(0); i++) {
                        if (param.skill_type == SkillParam.data[i, 0]) {
                            DeltX = SkillParam.data[i, 2];
                            break;
                        }
                    }
                    msg.msgDirection = DeltX;

                    Global.mUIReceive.SendMessage("uiToui", msg);
                }

                // The same notification as for 402, here for skill 406.
                if (param.skill_type == 406 && param.ownerID == DisplayMap.mTarget.mParam) {
                    msg.msgType = MessageType.UI_MESSAGE_MESSAGETOUI;
                    msg.param = param.skill_type;

                    int DeltX = 0;
                    for (int i = 0; i < SkillParam.data.GetLength(0); i++) {
                        if (param.skill_type == SkillParam.data[i, 0]) {
                            DeltX = SkillParam.data[i, 2];
                            break;
                        }
                    }
                    msg.msgDirection = DeltX;

                    Global.mUIReceive.SendMessage("uiToui", msg);
                }

                return returnMCOwner;

            case 602://升级
                DisplayEffectLevelUp returnLevelUp = new DisplayEffectLevelUp();
                returnLevelUp.Display_EffectLevelUp(param, 1);
                returnLevelUp.TheInit();
                return returnLevelUp;

            case 10000://注目坐骑
                DisplayEffectLaunchedMount returnLaunchedMount = new DisplayEffectLaunchedMount();
                returnLaunchedMount.Display_EffectLaunchedMount(param, 0);
                returnLaunchedMount.TheInit();
                return returnLaunchedMount;
            // This case and 105 build and initialise an effect but end with break. For these skill
            // types the method reaches the final return null.
            case 412://魔法盾不见了
                DisplayEffectMoFaDun returnMofa = new DisplayEffectMoFaDun();
                returnMofa.Display_EffectMoFaDun(param, 1);
                returnMofa.TheInit();
                break;
            case 105://烈火

                DisplayEffectYeManChongZhuang returnch = new DisplayEffectYeManChongZhuang();
                returnch.Display_EffectYeManChongZhuang(param);
                returnch.TheInit();
                // There is no skill type test here, because only type 105 reaches this branch.
                if (param.ownerID == DisplayMap.mTarget.mParam) {
                    msg.msgType = MessageType.UI_MESSAGE_MESSAGETOUI;
                    msg.param = param.skill_type;

                    int DeltX = 0;
                    for (int i = 0; i < SkillParam.data.GetLength(0); i++) {
                        if (param.skill_type == SkillParam.data[i, 0]) {
                            DeltX = SkillParam.data[i, 2];
                            break;
                        }
                    }
                    msg.msgDirection = DeltX;

                    Global.mUIReceive.SendMessage("uiToui", msg);
                }


                break;
            case 507://雷神
                DisplayEffectMCAirPosition returnMCAirPosition = new DisplayEffectMCAirPosition();
                returnMCAirPosition.Display_EffectMCAirPosition(param, 1);
                returnMCAirPosition.TheInit();
                return returnMCAirPosition;

            case 401:
            case 407:
            case 504:
                #region
                // A positive paramID names a target object, so the target-following version is
                // built. Otherwise the effect flies to the paramX and paramY position.
                if (param.paramID > 0) {
                    DisplayEffectOwnerFlyTarget returnOwnerFlyT = new DisplayEffectOwnerFlyTarget();
                    returnOwnerFlyT.Display_EffectOwnerFlyTarget(param);
                    returnOwnerFlyT.TheInit();
                    return returnOwnerFlyT;
                }
                else {
                    DisplayEffectOwnerFlyPosition returnOwnerFlyP = new DisplayEffectOwnerFlyPosition();
                    returnOwnerFlyP.Display_EffectOwnerFlyPosition(param);
                    returnOwnerFlyP.TheInit();
                    return returnOwnerFlyP;
                }
                #endregion
            case 409:
                DisplayEffectFireWall returnFireWall = new DisplayEffectFireWall();
                returnFireWall.Display_EffectFireWall(param);
                returnFireWall.TheInit();
                return returnFireWall;
            case 404:
                DisplayEffectHallFire returnHallFire = new DisplayEffectHallFire();
                returnHallFire.Display_EffectHallFire(param);
                returnHallFire.TheInit();
                return returnHallFire;

            case 508://暴风雨
            case 509://烈火
            case 514://暗杀
                DisplayEffectWaitFlyPosition returnWaitFlyP = new DisplayEffectWaitFlyPosition();
                returnWaitFlyP.Display_EffectWaitFlyPosition(param);
                returnWaitFlyP.TheInit();
                return returnWaitFlyP;

            case 410://魔法盾
                DisplayEffectMCOwner returnMCOwner1 = new DisplayEffectMCOwner();
                returnMCOwner1.Display_EffectMCOwner(param, 1);
                returnMCOwner1.TheInit();
                return returnMCOwner1;

            case 403:
            case 408://神圣战甲术
            case 414://净毒术
            case 510://攻杀一体 
            case 512://狙杀一体
                DisplayEffectOwnerPosition returnOwnerPosition = new DisplayEffectOwnerPosition();
                returnOwnerPosition.Display_EffectOwnerPosition(param);
                returnOwnerPosition.TheInit();
                return returnOwnerPosition;

            case 405:
                #region
                // A positive paramID selects the version tied to a target object. Otherwise the
                // effect is tied to a position.
                if (param.paramID > 0) {
                    DisplayEffectOwnerTarget returnOwnerTarget = new DisplayEffectOwnerTarget();
                    returnOwnerTarget.Display_EffectOwnerTarget(param);
                    returnOwnerTarget.TheInit();
                    return returnOwnerTarget;
                }
                else {
                    DisplayEffectOwnerPosition returnOwnerP = new DisplayEffectOwnerPosition();
                    returnOwnerP.Display_EffectOwnerPosition(param);
                    returnOwnerP.TheInit();
                    return returnOwnerP;
                }
                #endregion

            case 501://骑术
            case 503://压根不知道的攻杀剑术
                DisplayEffectOwnerTarget returnOwner2 = new DisplayEffectOwnerTarget();
                returnOwner2.Display_EffectOwnerTarget(param);
                returnOwner2.TheInit();
                return returnOwner2;

            case 600://神石队魂
                // A positive paramID selects the target version, as in the branches above.
                if (param.paramID > 0) {
                    DisplayEffectWaitFlyT returnWaitFlyT = new DisplayEffectWaitFlyT();
                    returnWaitFlyT.Display_EffectWaitFlyT(param);
                    returnWaitFlyT.TheInit();
                    return returnWaitFlyT;
                }
                else {
                    DisplayEffectWaitFlyP returnWaitFlyP2 = new DisplayEffectWaitFlyP();
                    returnWaitFlyP2.Display_EffectWaitFlyP(param);
                    returnWaitFlyP2.TheInit();
                    return returnWaitFlyP2;
                }
            #endregion
        }

        // Returned for every skill type not listed, and for the cases that end with break.
        return null;
    }
}
