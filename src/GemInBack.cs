/*
 * A gem slot that shows a rotating loading icon while its gem texture is missing, and that passes
 * its position to parent handlers when clicked.
 */
using	UnityEngine;

public	class	GemInBack	:	MonoBehaviour
{
	public 	UITexture				gemSp;
	public	int						gemId;
	
	public	GameObject				loading;
	
	public	UIButtonMessage			bm;
	
	public	UIDragPanelContents		dpc;
	
	public 	BoxCollider				boxCollider;
	
	public	int						gemPos;
	
	public	int						position;
	
	private float					LoadingTime;
	
	public int						gemIcon						= -1;
	
	public 	UILabel					Num;
	
	void Update ()
	{
        // Nothing spins for slots with no icon (gemIcon -1) or no loading object.
        if (loading != null && gemIcon > 0)
        {
            if (gemSp.mainTexture == null)
            {
                LoadingTime += Time.deltaTime;

                // Turns the icon 25 degrees about every 0.04 s of accumulated frame time.
                if (LoadingTime >= 0.04f)
                {
                    if (!loading.activeSelf)
                    {
                        loading.SetActive(true);
                    }

                    LoadingTime = 0;


                    loading.transform.Rotate(new Vector3(0, 0, 25));

                }
            }
            else
            {
                if (loading.activeSelf)
                {
                    loading.SetActive(false);
                }
            }

        }
		
	}
	void GemInBack_Click()
	{
		// Sends getGemClickNum with position to this object and its parents.
		SendMessageUpwards("getGemClickNum", position);
	}
	
}
