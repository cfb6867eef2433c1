using UnityEngine;

public class ZhanShenTitle : MonoBehaviour
{
    public UISprite Title;

    float _time;
    int status ;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	    _time+=Time.deltaTime;
	    // Swaps the title image every 0.2 seconds; the timer resets to zero instead of subtracting
	    // 0.2, so any leftover frame time is dropped.
	    if(_time>=0.2f)
	    {
	        if (status ==0)
	        {
	            Title.spriteName = "zhanshen2";
                status = 1;
	        }
	        else
	        {
	            Title.spriteName ="zhanshen1";
	            status = 0;
	        }
	        _time = 0;
	    }

	}
}
