using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character on the map: its id, tile and pixel position, state and the effects drawn on it.
/// </summary>
public class DisplayObjectPlayer : DisplayPixesObject
{
    public uint mParam;
    public int mNewUpdateGap = 40;
    public MainPlayerTitle mMainPlayerTitle;
    public DisplayPlayer mPlayer;
    public UILabel mTextName;
    public tk2dSprite Clothing_sprite;
    public int mState;
    public bool mMofadun;
    public int mLogicPositionX;
    public int mLogicPositionY;
    public int mPixelPositionX;
    public int mPixelPositionY;
    public List<DisplayEffectMC> mEffects = new List<DisplayEffectMC>();
    int mLastState;

    // The tile steps of the eight directions, 0 up and clockwise to 7 up-left.
    static int[] DIR_X = new int[] { 0, 1, 1, 1, 0, -1, -1, -1 };
    static int[] DIR_Y = new int[] { -1, -1, 0, 1, 1, 1, 0, -1 };

    public void add_effect(DisplayEffectMC effect)
    {
        mEffects.Add(effect);
    }

    public void remove_effect(DisplayEffectMC effect)
    {
        mEffects.Remove(effect);
    }

    // The tile the character stands on or is walking to.
    public int MoveX()
    {
        return mLogicPositionX;
    }

    public int MoveY()
    {
        return mLogicPositionY;
    }

    /// <summary>
    /// The tile steps tiles away in direction dir. The flag is not read (HallFire, the only
    /// caller, passes false).
    /// </summary>
    public Vector2 NextPosition(int dir, int steps, bool flag)
    {
        return new Vector2(mLogicPositionX + DIR_X[dir] * steps, mLogicPositionY + DIR_Y[dir] * steps);
    }

    /// <summary>
    /// Brings the character up to tick: its pixel position from its tile, and a death animation
    /// when it has entered state 7. Returns whether it is to be drawn.
    /// </summary>
    public bool ObjUpdate(int tick)
    {
        mPixelPositionX = mLogicPositionX * MapParam.mBlockWidth;
        mPixelPositionY = mLogicPositionY * MapParam.mBlockHeight;
        if (mState == 7 && mLastState != 7)
        {
            GameObject obj = new GameObject("DieEffect");
            obj.transform.parent = transform.parent;
            obj.transform.localPosition = transform.localPosition;
            DisplayDieEffect die = obj.AddComponent<DisplayDieEffect>();
            die.mEffect = obj.AddComponent<tk2dSprite>();
            die.mTarget = this;
        }
        mLastState = mState;
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Places the character and draws the effects on it.
    /// </summary>
    public void render()
    {
        transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, transform.localPosition.z);
        foreach (DisplayEffectMC effect in mEffects.ToArray())
        {
            effect.Draw(this, 0, 0);
        }
    }
}
