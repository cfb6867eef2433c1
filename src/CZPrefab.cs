/*
 * Start caches the Recieve component from the AF_Recieve object, which chongzhi needs; chongzhi
 * activates JiaZai, then charges.
 */
using UnityEngine;


public class CZPrefab : MonoBehaviour {

    private string m_areaid = "";
    private string m_areaName = "";
    private string m_roleId = "";

	public UILabel yuanbao;
	public UILabel rmb;
	public int Money;
	private Recieve m_Recieve;

	public UIMsgReceive _UIMsgReceive;

    void Start()
    {
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
    }

    private void chongzhi() {
		_UIMsgReceive.JiaZai.SetActive (true);
		// Money is scaled by 100, so Money 6 sends 600.
		m_Recieve.ChargeCoin(Money*100);

		PlaySound();
	}
	void PlaySound() {
		Global.OpenCloseSound();
	}
}
