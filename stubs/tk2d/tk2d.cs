// Stand-in for 2D Toolkit (the sprite kit): tk2dSprite and the sprite collection that the game's animation loader builds.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
    public Texture texture;
    public int width, height;
}

public class tk2dSpriteCollectionData : Object
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public bool IsValidSpriteId(int id)
    {
        return spriteDefinitions != null && id >= 0 && id < spriteDefinitions.Length && spriteDefinitions[id] != null;
    }

    public int GetSpriteIdByName(string name)
    {
        if (spriteDefinitions != null)
            for (int i = 0; i < spriteDefinitions.Length; i++)
                if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
        return -1;
    }
}

public class tk2dSprite : MonoBehaviour
{
    private tk2dSpriteCollectionData mCollection;
    private int mSpriteId;

    public tk2dSpriteCollectionData Collection
    {
        get { return mCollection; }
        set { mCollection = value; }
    }

    public int spriteId { get { return mSpriteId; } }

    // The sprite draws through its object's Renderer; AddComponent gives the object one.
    internal override void OnAdded()
    {
        if (gameObject.GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
    }

    /// <summary>
    /// Only stores the id, while the kit's sprite also rebuilds its mesh for the new id.
    /// </summary>
    public void SetSprite(int newSpriteId)
    {
        mSpriteId = newSpriteId;
    }

    public bool SetSprite(string spriteName)
    {
        int id = mCollection != null ? mCollection.GetSpriteIdByName(spriteName) : -1;
        if (id < 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return false;
        }
        SetSprite(id);
        return true;
    }
}
