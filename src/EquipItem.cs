/*
 * Shows a spinning loading indicator until EquipTex has a texture, and on a Gou click asks mTarget
 * to load or unload this item, depending on whether Gou is shown.
 */
using UnityEngine;

/// <summary>
/// This script is attached to the equipment item.
/// </summary>

public class EquipItem : MonoBehaviour {
	public GameObject Gou;
	public GameObject Loading;
	public UILabel Name;
	public UITexture EquipTex;
	public int Pos=int.MaxValue;
	public int TypeID;
	public int ComID;
	public GameObject mTarget = null;
	private float LoadingTime = 0f;
	
	
	void Update(){
		if(Loading!=null){
			if(EquipTex.mainTexture==null){
				LoadingTime+=Time.deltaTime;
				// Frame time accumulates, so the indicator turns 25 degrees about every 0.04
				// seconds at any frame rate.
				if(LoadingTime>=0.04f){
					if(!Loading.activeSelf){
						Loading.SetActive(true);
					}
					LoadingTime=0f;
					Loading.transform.Rotate(new Vector3(0f,0f,25f));
				}
			}else{
				if(Loading.activeSelf){
					Loading.SetActive(false);
				}
			}
		}
	}
	
	void Gou_Click(){
		if(mTarget!=null){
			// An active Gou selects UnloadEquip, otherwise LoadEquip; either message passes this
			// component as its argument.
			if(Gou.activeSelf){
				mTarget.SendMessage("UnloadEquip", this);
			}else{
				mTarget.SendMessage("LoadEquip", this);
			}
		}
	}
}
