/*
 * Holds inspector-set label, sprite and object references; LingQing plays the shared sound, then
 * passes BTMsg to Global.mInterClient.IconTalk under the "jfdh" key.
 */
using UnityEngine;
public class CZLB : MonoBehaviour {
	public UILabel TopTip;
	/// <summary>
	/// Sent as IconTalk's third argument; empty unless set before LingQing runs.
	/// </summary>
	public string BTMsg = "";
	public UILabel LeiJi;
	public UILabel CenterTip;
	public UILabel Needed1;
	public UILabel BottomTip1;
	public UILabel BottomTip2;
	public GameObject TopItemAndButton;
	public Transform TopItem;
	public Transform CenterItem;
	public Transform RingItem;
	public GameObject LQButton;
	public UISprite LQButtonBG;
	public GameObject YLQ;//已领取

	void LingQing() {
		PlaySound();
		Global.mInterClient.IconTalk ("jfdh", "", BTMsg);
	}
	void PlaySound() {
		Global.OpenCloseSound();
	}
}
