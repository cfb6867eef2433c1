using UnityEngine;

/// <summary>
/// An object drawn on the map: its kind (501 a character) and its effect sprite.
/// </summary>
public class DisplayPixesObject : MonoBehaviour
{
    public tk2dSprite mEffect;
    public int mObjectType;
}
