using UnityEngine;

/// <summary>
/// Carried by a pooled effect object: the effect it shows and where it started. A fire of the fire
/// wall is drawn from here each frame at startPos; the thunder's animation draws itself.
/// </summary>
public class DisplayEffectMapFly : MonoBehaviour
{
    public DisplayEffectMCAirPosition _MCAirPosition;
    public DisplayEffectMCPosition _MCPosition;
    public Vector3 startPos;

    void Update()
    {
        if (_MCPosition != null)
        {
            _MCPosition.Draw(null, (int)startPos.x, (int)startPos.y);
        }
    }
}
