/*
 * Lays out a bordered window panel from sprites, treating each sprite's localScale as its size in
 * pixels. The centre sprite is sized to width by height with its top-left at the origin. The four
 * corners and four edges are then placed around it, each edge stretched to span the gap between
 * its corners plus a small overlap. Start does this only when isLarge is set, and also places the
 * optional Close and title sprites. Init sets the pivots first and then repeats the layout with
 * edge thickness fixed at 5.
 */
using UnityEngine;

public class bg : MonoBehaviour 
{
    public float width;
    public float height;

    public UISprite bgSprite;
    public UISprite BSprite;
    public UISprite LBSprite;
    public UISprite LSprite;
    public UISprite LTSprite;
    public UISprite RBSprite;
    public UISprite RSprite;
    public UISprite RTSprite;
    public UISprite TSprite;
    public UISprite title;
    public UISprite Close;

	public bool isLarge = true;
    

	// Use this for initialization
	void Start () 
    {
		if(isLarge)
		{
	        // Every later position and length is read back from this scale, so it has to be set
	        // before any border piece.
	        bgSprite.transform.localScale = new Vector3(width,height,1);
	        
	        bgSprite.transform.localPosition = new Vector3(0,0,0);
	
	        LTSprite.transform.localPosition = Vector3.zero;
	        // The left edge starts 10 below the bottom of the top-left corner, and its length adds
	        // 20, giving 10 of overlap at each end. With height 300 and both left corners 40 tall,
	        // it starts at y = -30 and is 300 - 40 - 40 + 20 = 240 long.
	        LSprite.transform.localPosition = new Vector3(0,-(LTSprite.transform.localScale.y - 10),0);
	        LSprite.transform.localScale = new Vector3(LSprite.transform.localScale.x,bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y+20);
	        

	        LBSprite.transform.localPosition = new Vector3(0,-bgSprite.transform.localScale.y,1);


	        // The bottom edge starts 10 inside the bottom-left corner, and its width adds 20 in
	        // the same way to overlap both bottom corners.
	        BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x-10,-bgSprite.transform.localScale.y,0);
	        BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x+20, BSprite.transform.localScale.y , 1  );
	        

	        RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,-bgSprite.transform.localScale.y,0);


	        RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x ,-bgSprite.transform.localScale.y+RBSprite.transform.localScale.y - 10,0);
	        // Only the height is copied from the left edge, so the right edge keeps its own
	        // thickness.
	        RSprite.transform.localScale = new Vector3(RSprite.transform.localScale.x, LSprite.transform.localScale.y, LSprite.transform.localScale.z);

	        RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x ,0,0);

	        // The top edge is placed 15 past the left side of the top-right corner and lengthened
	        // by 30, a wider overlap than the 10 per end used on the other edges.
	        TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x+15, 0,0);
	        TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x -RTSprite.transform.localScale.x- LTSprite.transform.localScale.x+30, TSprite.transform.localScale.y , 1  );

	        if(Close != null)
	        {
	            // Close and title are optional and are placed from the full width, before the
	            // centre is shrunk below.
	            Close.transform.localPosition = new Vector3(bgSprite.transform.localScale.x-4,-6,0);
	        }
	        if(title != null)
	        {
	            title.transform.localPosition = new Vector3(bgSprite.transform.localScale.x/2,-10,0);
	        }
	        
	        // This step comes last because every border piece above reads the unshrunk height.
	        // With height 300, the centre becomes 290 tall and its origin drops to y = -10.
	        bgSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x ,bgSprite.transform.localScale.y-10,1);
	        bgSprite.transform.localPosition = new Vector3(0,-10,0);
		}

	}

    public void Init()
    {
        // The pivots are set before any position, so the coordinates below refer to the chosen
        // corner of each sprite.
        bgSprite.pivot = UIWidget.Pivot.TopLeft;
        BSprite.pivot = UIWidget.Pivot.BottomLeft;
        LBSprite.pivot = UIWidget.Pivot.BottomLeft;
        LSprite.pivot = UIWidget.Pivot.TopRight;
        LTSprite.pivot = UIWidget.Pivot.TopLeft;
        RBSprite.pivot = UIWidget.Pivot.BottomRight;
        RSprite.pivot = UIWidget.Pivot.BottomLeft;
        RTSprite.pivot = UIWidget.Pivot.TopRight;
        TSprite.pivot = UIWidget.Pivot.TopRight;




        bgSprite.transform.localScale = new Vector3(width, height, 1);

        bgSprite.transform.localPosition = new Vector3(0, 0, 0);

        LTSprite.transform.localPosition = Vector3.zero;
        LSprite.transform.localPosition = new Vector3(0, -(LTSprite.transform.localScale.y - 10), 0);
        // Unlike Start, the computed length goes into x and the y scale is fixed at 5. The bottom
        // and top edges below also get 5 as their y scale.
        LSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20, 5, 1);


        LBSprite.transform.localPosition = new Vector3(0, -bgSprite.transform.localScale.y, 1);


        BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x - 10, -bgSprite.transform.localScale.y, 0);
        BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x + 20, 5, 1);


        RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y, 0);


        RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y + RBSprite.transform.localScale.y - 10, 0);
        // The whole scale is copied, so the right edge matches the left one exactly.
        RSprite.transform.localScale = LSprite.transform.localScale;

        RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, 0, 0);

        TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x + 15, 0, 0);
        TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - RTSprite.transform.localScale.x - LTSprite.transform.localScale.x + 30, 5, 1);


    }

	// Update is called once per frame
	void Update () 
    {
	}
}
