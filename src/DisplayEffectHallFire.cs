/*
 * Plays an owner animation together with five fire animations, placed on the cells 1 to 5 steps
 * ahead of the owner in its current direction. Each fire's own TheInit takes a pooled object and
 * starts it playing, so start here only needs to start the owner. TheUpdate advances the owner and
 * the five fires in order. DestroyTheEnd tears them all down and clears the fields.
 */
using UnityEngine;

public class DisplayEffectHallFire : DisplayEffect {
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCAirPosition mFire1 = new DisplayEffectMCAirPosition();
    public DisplayEffectMCAirPosition mFire2 = new DisplayEffectMCAirPosition();
    public DisplayEffectMCAirPosition mFire3 = new DisplayEffectMCAirPosition();
    public DisplayEffectMCAirPosition mFire4 = new DisplayEffectMCAirPosition();
    public DisplayEffectMCAirPosition mFire5 = new DisplayEffectMCAirPosition();
    public void Display_EffectHallFire(Eff param) {
        Display_Effect(param);

        mOwner.Display_EffectMCOwner(param, 1);
        mFire1.Display_EffectMCAirPosition(param, 2);
        mFire2.Display_EffectMCAirPosition(param, 2);
        mFire3.Display_EffectMCAirPosition(param, 2);
        mFire4.Display_EffectMCAirPosition(param, 2);
        mFire5.Display_EffectMCAirPosition(param, 2);
    }

    public override void TheInit() {
        base.TheInit();
        // When the owner player is not found, the fires keep their mObj positions unchanged.
        DisplayObjectPlayer playerRole = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;

        Vector2 v = new Vector2();

        mOwner.TheInit();
        mFire1.TheInit();
        if (playerRole != null) {
            // The second argument to NextPosition is the distance in steps, from 1 for mFire1 up
            // to 5 for mFire5. The position is set after each fire's TheInit.
            v = playerRole.NextPosition(playerRole.mPlayer.mCurrentDir, 1, false);
            mFire1.mObj.set_position((int)v.x, (int)v.y);
        }
        mFire2.TheInit();
        if (playerRole != null) {
            v = playerRole.NextPosition(playerRole.mPlayer.mCurrentDir, 2, false);
            mFire2.mObj.set_position((int)v.x, (int)v.y);
        }
        mFire3.TheInit();
        if (playerRole != null) {
            v = playerRole.NextPosition(playerRole.mPlayer.mCurrentDir, 3, false);
            mFire3.mObj.set_position((int)v.x, (int)v.y);
        }
        mFire4.TheInit();
        if (playerRole != null) {
            v = playerRole.NextPosition(playerRole.mPlayer.mCurrentDir, 4, false);
            mFire4.mObj.set_position((int)v.x, (int)v.y);
        }
        mFire5.TheInit();
        if (playerRole != null) {
            v = playerRole.NextPosition(playerRole.mPlayer.mCurrentDir, 5, false);
            mFire5.mObj.set_position((int)v.x, (int)v.y);
        }
    }

    public override void DestroyTheEnd() {
        mOwner.DestroyTheEnd();
        // Each field is set to null after its teardown, so this method can run only once.
        mOwner = null;

        mFire1.DestroyTheEnd();
        mFire1 = null;

        mFire2.DestroyTheEnd();
        mFire2 = null;

        mFire3.DestroyTheEnd();
        mFire3 = null;

        mFire4.DestroyTheEnd();
        mFire4 = null;

        mFire5.DestroyTheEnd();
        mFire5 = null;

        base.DestroyTheEnd();
    }

    public override void TheUpdate() {
        mOwner.TheUpdate();

        mFire1.TheUpdate();

        mFire2.TheUpdate();
        mFire3.TheUpdate();
        mFire4.TheUpdate();
        mFire5.TheUpdate();

        base.TheUpdate();
    }

    public override void start() {
        mOwner.start();
        base.start();
    }
}
