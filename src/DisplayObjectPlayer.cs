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
    public List<DisplayEffect> mEffects = new List<DisplayEffect>();

    public void add_effect(DisplayEffect effect)
    {
        mEffects.Add(effect);
    }

    public void remove_effect(DisplayEffect effect)
    {
        mEffects.Remove(effect);
    }

    public int MoveX()
    {
        return mLogicPositionX;
    }

    public int MoveY()
    {
        return mLogicPositionY;
    }

    public Vector2 NextPosition(int dir, int steps, bool logic)
    {
        return new Vector2(mLogicPositionX, mLogicPositionY);
    }

    public bool ObjUpdate(int tick)
    {
        mPixelPositionX = mLogicPositionX * MapParam.mBlockWidth;
        mPixelPositionY = mLogicPositionY * MapParam.mBlockHeight;
        return gameObject.activeSelf;
    }

    public void render()
    {
        transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, transform.localPosition.z);
    }
}
