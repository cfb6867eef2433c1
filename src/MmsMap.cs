using UnityEngine;

/// <summary>
/// The whole-map preview drawn under the tiles.
/// </summary>
public class MmsMap : MonoBehaviour
{
    public UITexture mTexture;

    public void SetTexture(Texture texture)
    {
        if (mTexture != null)
        {
            mTexture.mainTexture = texture;
        }
    }
}
