// Stand-in for NGUI 2.x (the UI kit): the widgets, panels and input helpers the game's panels use, written from their callers.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

// mainTexture reads and writes its material's texture; setting one with no material creates it.
public class UITexture : UIWidget
{
    private Shader mShader;

    public Material material;

    public Shader shader
    {
        get { return mShader != null ? mShader : material != null ? material.shader : null; }
        set { mShader = value; }
    }

    public Texture mainTexture
    {
        get { return material != null ? material.mainTexture : null; }
        set
        {
            if (material == null)
            {
                if (value == null) return;
                material = new Material(shader);
            }
            material.mainTexture = value;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public float sliderValue
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollBar : MonoBehaviour
{
    private float mScroll;
    private float mSize = 1f;

    public bool Velvovan_IsChange;

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); }
    }

    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}

// A tap sends functionName, with the button's object, to target (the button's own object when none).
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    public void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject to = target != null ? target : gameObject;
        to.SendMessage(functionName, gameObject);
    }
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    public void OnPress(bool pressed) { }
}

// Moves target with the drags while it holds the press; Karl_iSDiy (a local addition) holds it still.
public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public bool Karl_iSDiy;
    private bool mPressed;

    public void OnPress(bool pressed) { mPressed = pressed && enabled; }

    void OnDrag(Vector2 delta)
    {
        if (mPressed && !Karl_iSDiy && target != null) target.localPosition += new Vector3(delta.x, delta.y, 0f);
    }
}

public class UIAtlas : MonoBehaviour { }
