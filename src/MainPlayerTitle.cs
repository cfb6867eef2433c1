using UnityEngine;

/// <summary>
/// The title shown over the main player, faded in when the scene is crowded.
/// </summary>
public class MainPlayerTitle : MonoBehaviour
{
    public bool mShown;

    public void FadeIn()
    {
        mShown = true;
    }

    public void FadeOut()
    {
        mShown = false;
    }
}
