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

    /// <summary>
    /// The sprite of a frame in a direction. Animations keep one direction or five (0 up to 4
    /// down); 5 to 7 are 3 to 1 mirrored, which DisplayEffectMC.Draw turns. -1 while not loaded.
    /// </summary>
    public int GetIndex(int dir, int frame)
    {
        if (!mLoaded || frame < 0 || frame >= mFrameCount)
        {
            return -1;
        }
        int d = 0;
        if (mDirCount > 1)
        {
            d = dir > 4 ? 8 - dir : dir;
        }
        return d * mFrameCount + frame;
    }

    public tk2dSpriteCollectionData GetGameObjectLocal()
    {
        return mLoaded ? mCollection : null;
    }

    public tk2dSpriteCollectionData GetGameObject()
    {
        return mLoaded ? mCollection : null;
    }

    /// <summary>
    /// The animation's data: "FRAMES DIRECTIONS", then "WIDTH HEIGHT" for each sprite, direction
    /// by direction. Sprite i is named i in the collection.
    /// </summary>
    public void SetData(string name, string text)
    {
        string[] words = text.Split(new char[] { ' ', '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
        mFrameCount = int.Parse(words[0]);
        mDirCount = int.Parse(words[1]);
        int count = (words.Length - 2) / 2;
        mVDD = new DisplayAnimVDD();
        mVDD.mWidths = new int[count];
        mVDD.mHeights = new int[count];
        mCollection = new tk2dSpriteCollectionData();
        mCollection.name = name;
        mCollection.spriteDefinitions = new tk2dSpriteDefinition[count];
        for (int i = 0; i < count; i++)
        {
            mVDD.mWidths[i] = int.Parse(words[2 + i * 2]);
            mVDD.mHeights[i] = int.Parse(words[3 + i * 2]);
            mCollection.spriteDefinitions[i] = new tk2dSpriteDefinition();
            mCollection.spriteDefinitions[i].name = i.ToString();
            mCollection.spriteDefinitions[i].width = mVDD.mWidths[i];
            mCollection.spriteDefinitions[i].height = mVDD.mHeights[i];
        }
        mLoaded = true;
    }
}
