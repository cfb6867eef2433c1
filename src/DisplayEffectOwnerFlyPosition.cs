using UnityEngine;

/// <summary>
/// A cast on the owner and, at the same time, a projectile flying from the owner to the tile
/// paramX/paramY on a pooled sprite, which goes back to the pool when it lands.
/// </summary>
public class DisplayEffectOwnerFlyPosition : DisplayEffectOwnerPosition {
    GameObject mFlyObj = null;

    public void Display_EffectOwnerFlyPosition(Eff param) {
        DisplayEffectMCFlyPosition fly = new DisplayEffectMCFlyPosition();
        fly.Display_EffectMCFlyPosition(param, 2);
        Display_EffectOwnerAnd(param, fly);
    }

    public override void TheInit() {
        mFlyObj = GameMsgReceive.AttackEffectGetPoor();
        mFlyObj.transform.parent = Global.mGameReceive.transform;
        DisplayEffectMCFlyPosition fly = (DisplayEffectMCFlyPosition)mOther;
        fly.EffectObj = mFlyObj.GetComponent<tk2dSprite>();
        fly.mObjFly = mFlyObj.GetComponent<DisplayEffectMapFly>();
        base.TheInit();
    }

    public override void TheUpdate() {
        mOther.Draw(null, 0, 0);
        base.TheUpdate();
    }

    protected override void processComplete2() {
        GameMsgReceive.AttackEffetAddPoor(mFlyObj);
        base.processComplete2();
    }
}
