using UnityEngine;

/// <summary>
/// The experience text and bar.
/// </summary>
public class ExpControl : MonoBehaviour
{
    public UILabel ExpPoint;
    public UISprite ExpSprite;
}
