using UnityEngine;

/// <summary>
/// A loaded animation: its frames, their sizes and the sprite collection that holds them.
/// </summary>
public class DisplayAnim
{
    public int mFrameCount;
    public bool mLoaded;
    public bool mRoateEnable;
    public float mRoate;
    public DisplayAnimVDD mVDD;
    public int mDirCount = 1;
    public tk2dSpriteCollectionData mCollection;

    public int GetIndex(int dir, int frame)
    {
        if (!mLoaded || frame < 0 || frame >= mFrameCount)
        {
            return -1;
        }
        return (mDirCount > 1 ? dir % mDirCount : 0) * mFrameCount + frame;
    }

    public tk2dSpriteCollectionData GetGameObjectLocal()
    {
        return mLoaded ? mCollection : null;
    }

    public tk2dSpriteCollectionData GetGameObject()
    {
        return mLoaded ? mCollection : null;
    }
}
