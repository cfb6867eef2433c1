using UnityEngine;

/// <summary>
/// Carried by a pooled effect object: the effect it shows and where it started.
/// </summary>
public class DisplayEffectMapFly : MonoBehaviour
{
    public DisplayEffectMCAirPosition _MCAirPosition;
    public DisplayEffectMCPosition _MCPosition;
    public Vector3 startPos;
}
