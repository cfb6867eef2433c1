using UnityEngine;

/// <summary>
/// A tip panel: whether it was clicked or closed, its background, icon and text. A click on the
/// panel (Panel_Click) keeps its owner from taking it for a click outside; the close button sends
/// Close_Click.
/// </summary>
public class ShowPanel : MonoBehaviour
{
    public bool isClickPanel;
    public bool isClosePanel;
    public Component bgSprite;
    public UITexture texture;
    public UILabel label;

    void Panel_Click()
    {
        isClickPanel = true;
    }

    void Close_Click()
    {
        isClosePanel = true;
    }
}
