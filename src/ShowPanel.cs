using UnityEngine;

/// <summary>
/// A tip panel: whether it was clicked or closed, its background, icon and text.
/// </summary>
public class ShowPanel : MonoBehaviour
{
    public bool isClickPanel;
    public bool isClosePanel;
    public Component bgSprite;
    public UITexture texture;
    public UILabel label;
}
