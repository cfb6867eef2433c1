/*
 * Plays a timed success effect. On Start it sends one message to the UI receiver. Each frame it
 * spins anim, and once validTime has passed it fades three panels out over alphaTime seconds.
 * After the fade ends it sends a second message.
 */
using UI;
using UnityEngine;
using InterSource;

public class zhuanshengsucess : MonoBehaviour
{
    public UIPanel BG;
    public GameObject anim;
    public UIPanel animPanel;
    public UIPanel title;
    public float validTime;
    public float alphaTime;
    private float nowAlpha;
    public float rotateRatio;

    private UIMsgReceive receive;

	void Start()
	{
	    receive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        Msgparam mssage = new Msgparam();
        mssage.msgType = 0x0004;
        receive.gameObject.SendMessage("uiToui", mssage); 
        time = 0f;
        nowAlpha = 1;
	}

	// Update is called once per frame
    private float time;
	void Update()
    {
        time += Time.deltaTime;
        // Transform.Rotate takes degrees, so rotateRatio is degrees per second about the z axis.
        anim.transform.Rotate(new UnityEngine.Vector3(0, 0, 1), -Time.deltaTime*rotateRatio);
		if (time > validTime)
		{
		    // Each frame removes deltaTime/alphaTime of alpha. With alphaTime 2, the full fade
		    // from 1 to 0 takes 2 seconds.
		    var s = Time.deltaTime / alphaTime;
		    nowAlpha -= s;
		    if (nowAlpha > 0)
		    {
                // alpha animation
                BG.alpha = nowAlpha;
                animPanel.alpha = nowAlpha;
                title.alpha = nowAlpha;
		    }
            else
            {
                // This runs on every frame after alpha reaches zero, since nothing stops Update
                // here.
                Msgparam mssage = new Msgparam();
                mssage.msgType = 0x1312;
                receive.gameObject.SendMessage("uiToui", mssage); 
            }
		}
	}
}
