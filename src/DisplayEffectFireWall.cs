/*
 * Combines an owner animation with up to five fire animations, laid out as a plus sign around the
 * cell at paramX and paramY. Which of the five cells get fire is set by bits 0 to 4 of paramID.
 * The completions are chained. When the owner animation finishes, all fires start. When the first
 * fire finishes, the whole effect completes and every fire's GameObject goes back to the
 * attack-effect pool. Each fire draws on a pooled GameObject placed under the game receiver's
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayEffectFireWall : DisplayEffect {
    public DisplayEffectMCOwner mOwner;
    public List<DisplayEffectMCPosition> mPositions = new List<DisplayEffectMCPosition>();
    int FireWallCount;//火墙的数目
    int FireWallOver;//火墙完成的数目

    /// <summary>
    /// Each bit index gives a cell offset from these tables: bit 0 is (0,-1), bit 1 is (-1,0), bit
    /// 2 is (0,0), bit 3 is (1,0) and bit 4 is (0,1). For example, paramID 5 sets bits 0 and 2,
    /// which makes fires at offsets (0,-1) and (0,0).
    /// </summary>
    private static int[] X_DIFF = new int[] { 0, -1, 0, 1, 0 };
    private static int[] Y_DIFF = new int[] { -1, 0, 0, 0, 1 };

    public void Display_EffectFireWall(Eff param) {
        Display_Effect(param);

        mOwner = new DisplayEffectMCOwner();
        mOwner.Display_EffectMCOwner(param, 1);

        for (int i = 0; i < 5; i++) {
            if ((param.paramID & (1 << i)) != 0) {
                DisplayEffectMCPosition t = new DisplayEffectMCPosition();
                t.Display_EffectMCPosition(param, 2);
                // Each fire plays 40 passes of its animation. mForHuoqiang stores the bit index,
                // which is later used to look up the cell offset.
                t.mLoop = 40;
                t.mForHuoqiang = i;
                mPositions.Add(t);
            }
        }

        FireWallCount = mPositions.Count;
    }

    public override void TheInit() {
        base.TheInit();
        if (mPositions.Count > 0) {
            // Only the first fire gets a completion callback. Its completion stands for the whole
            // group.
            mPositions[0].complete = processComplete3;
        }
        mOwner.complete = processComplete1;

        mOwner.TheInit();

        Transform sparent = Global.mGameReceive.transform;
        // Assigned after mOwner.TheInit. The owner always draws on the map target's mEffect
        // sprite.
        mOwner.EffectObj = DisplayMap.mTarget.mEffect;

        GameObject spriteProject = null;

        foreach (var item in mPositions) {
            // Cleared before item.TheInit runs. The pooled object for this fire is supplied by the
            // code below.
            item.isAddEffect = false;
            spriteProject = GameMsgReceive.AttackEffectGetPoor();
            spriteProject.transform.parent = sparent;

            // Pixel position is the cell times the block size. Y is negated because map rows grow
            // in the opposite direction to local y. z is -200.
            spriteProject.transform.localPosition = new Vector3((mParam.paramX + X_DIFF[item.mForHuoqiang]) * MapParam.mBlockWidth, -(mParam.paramY + Y_DIFF[item.mForHuoqiang]) * MapParam.mBlockHeight, -200);

            DisplayEffectMapFly mapFly = spriteProject.GetComponent<DisplayEffectMapFly>();
            mapFly._MCPosition = item;
            mapFly.startPos = spriteProject.transform.localPosition;

            item.EffectObj = spriteProject.GetComponent<tk2dSprite>();


            item.TheInit();
        }
    }

    public override void DestroyTheEnd() {
        // mOwner is used without a null check here, so a second call would find it already null.
        mOwner.DestroyTheEnd();
        mOwner = null;

        foreach (var item in mPositions) {
            // Returns the fire objects to the pool. After processComplete3 has run, the list is
            // empty and this loop does nothing.
            item.EffectObj.gameObject.SetActive(false);
            GameMsgReceive.AttackEffetAddPoor(item.EffectObj.gameObject);
            item.DestroyTheEnd();
        }
        mPositions.Clear();
        base.DestroyTheEnd();
    }

    public override void TheUpdate() {
        mOwner.TheUpdate();

        // A copy is walked: the first fire's completion clears mPositions (processComplete3).
        foreach (var item in mPositions.ToArray()) {
            item.TheUpdate();
        }

        base.TheUpdate();
    }

    public override void start() {
        mOwner.start();
        base.start();
    }

    void processComplete1() {
        // If paramID set no fire bits, the whole effect completes together with the owner
        // animation.
        if (mPositions.Count > 0) {
            foreach (var item in mPositions) {
                item.start();
            }
        }
        else {
            dispatchComplete(mOwner.EffectObj);
        }
    }

    void processComplete3() {
        // The completion callback runs first, and then the fires are pooled and the list is
        // emptied. TheUpdate walks a copy of the list for this reason.
        dispatchComplete(mOwner.EffectObj);
        foreach (var item in mPositions) {
            item.EffectObj.gameObject.SetActive(false);
            GameMsgReceive.AttackEffetAddPoor(item.EffectObj.gameObject);
            item.DestroyTheEnd();
        }
        mPositions.Clear();
    }
}
