/*
 * Bridges the game to the Android activity: sendToAndroid invokes named Java methods on the
 * current Unity activity, and U3D_TryLogin and U3D_BackToLogin take results back from the SDK
 * side. Login, charge and session checks each post a form to a client endpoint built from the
 * shared mIps list; on a network error they advance mClientUrlIndex and retry the next IP, and on
 * a response they move that IP to the front and save it in PlayerPrefs. The three flows share
 * mClientUrlIndex and mClientUrl, and each public entry point resets the index to -1 before its
 * Sub method increments it. Only U3D_TryLogin loads mIps, so before a login attempt the other
 * flows find no URL and go straight to their failure branch.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using InterSource;

public class Recieve : MonoBehaviour {
    
  private const string NOTIFY_URL = "http://203.0.113.10:81/telnovio360rxly/pay_callback.php";
	private const string SDK_JAVA_CLASS = "com.brivania.liehuozhetian.telnovio360rxly.MainActivity";
	//==============================================================================
	//+++++++++START 360SDK
	//==============================================================================
	private string Mtoken = null;
	/// <summary>
	/// Empty until a token check succeeds, then a prefixed form of the login id; Logout resets it
	/// to empty, U3D_BackToLogin to null.
	/// </summary>
	public string uid = string.Empty;
	/// <summary>
	/// Cleared when a session check finishes, on every path; this class never sets it to true.
	/// </summary>
	public bool mIsConnecting = false;
	/// <summary>
	/// First and third parts of the login string; Mmid is sent on enter-game, both on charge.
	/// </summary>
	private string Mmid = null;
	private string musn = null;
	/// <summary>
	/// Loaded once by SetupIps and reordered in place so the last IP that answered sits at index 0.
	/// </summary>
	private IpAddr[] mIps = null;
	/// <summary>
	/// Index into mIps of the current attempt; -1 means none yet, and each Sub method increments it
	/// before building the URL.
	/// </summary>
	private int mClientUrlIndex = -1;
	private string mClientUrl = null;
	//------------------------------------------------------------------------
	
	// Update is called once per frame
	void Update () {
		// On Android the back button reports as Escape, so this asks the activity for its quit
		// dialog.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.sendToAndroid("A_QuitDialog");
		}
	}

	public void Login () {
		this.sendToAndroid("A_Login");
	}
	
	/// <summary>
	/// Clears uid and starts the SDK login again through Logout.
	/// </summary>
	public void  SwitchAccount () {
		this.Logout();
	}
	private void Logout() {
		this.uid = string.Empty;
		this.Login();
	}

	
	private void U3D_TryLogin(string mid_token_username)
	{
		this.SetupIps();
		// Expects three parts separated by '!', for example "42!abc!bob" gives mid 42, token abc
		// and third part bob; fewer parts throws IndexOutOfRangeException.
		string[] items = mid_token_username.Split('!'); 
		string mid = items[0];
		this.Mmid = items[0];
		string token = items[1];
		this.musn = items[2];
		this.mClientUrlIndex = -1;
		this.SubTryLogin(token, mid);
	}

	private void SubTryLogin(string token, string mid) {
		this.mClientUrlIndex++;
		// Past the end of mIps GetClientUrl returns null; with three IPs, indices 0 to 2 are tried
		// and index 3 ends in the failure branch.
		this.mClientUrl = this.GetClientUrl(this.mIps, this.mClientUrlIndex);
		if (!string.IsNullOrEmpty(this.mClientUrl)) {
			StartCoroutine(this.tryLogin(token, mid));
		} else {
			this.sendToAndroid("A_Message", "登录服务器无响应，请重新登录");
			this.SwitchAccount();
		}
	}

	IEnumerator tryLogin(string token, string mid)
	{
		WWWForm sdkForm = new WWWForm();
		sdkForm.AddField("operation", "CHECK_TOKEN");
		sdkForm.AddField("token", token);
		WWW getSDKData = new WWW(this.mClientUrl, sdkForm);
		//-----------------------wait result-------------------------
		yield return getSDKData;
		// A null error means the request completed; the body is then checked separately.
		if (getSDKData.error == null) {
			this.log("!!!getSDKData.text = " + getSDKData.text.Trim());
			this.MoveIpToFirst(this.mClientUrlIndex);
			bool isServerOk = false;
			try {
				JsonData loginData = JsonMapper.ToObject(getSDKData.text.Trim());
                // Parsing errors, a missing key or a non-string value all throw and land in the
                // empty catch, leaving isServerOk false.
                string validStr = (string)loginData["valid"];
                if (validStr == "true") {
                    this.Mtoken = token;
                    // For example, mid 42 gives uid telnovio360rxly_42.
                    this.uid = "telnovio360rxly_" + mid;
					isServerOk = true;
					this.Enter_Game();
				}
			}catch {
			}
			if (!isServerOk) {
				this.sendToAndroid("A_Message", "登录会话验证失效，请重新登录");
				this.SwitchAccount();
			}
		} else {
			// A network error retries the same token against the next IP.
			this.SubTryLogin(token, mid);
		}
	}

	/// <summary>
	/// Tells the UI receiver that login succeeded, passing uid with empty sessionId and pid, then
	/// asks the activity to check for updates.
	/// </summary>
	private void Enter_Game() {
		Dictionary<string, string> paramPairs = new Dictionary<string,string>();
		paramPairs.Add("uid", this.uid);
		paramPairs.Add("sessionId", string.Empty);
		paramPairs.Add("pid", string.Empty);
		Msgparam param = new Msgparam();
		param.msgType = InterSource.MessageTypes.LOGIN_SUCCESS;
		param.param = paramPairs;
		Global.mUIReceive.SendMessage("uiToui", param);
		this.sendToAndroid("A_CheckUpdate");
	}


	private void U3D_BackToLogin( string param ) {
		this.uid = null;
		// With no DisplayMap.mTarget the UI is cleared, the login panel shown and SDK login
		// restarted; otherwise the UI only gets LOGIN_FAILED.
		if (DisplayMap.mTarget == null) {
			Msgparam param1 = new Msgparam();
			param1.msgType = InterSource.MessageTypes.PANDEL_CLEAR;
			Global.mUIReceive.SendMessage("uiToui", param1);
			// SendMessage delivers at once, so param1 can be reused with a new type after the
			// first send.
			param1.msgType = InterSource.MessageTypes.LOGIN_SHOW;
			param1.param = null;
			Global.mUIReceive.SendMessage("uiToui", param1);
			this.Login();
		} else {
			Msgparam param2 = new Msgparam();
			param2.msgType = InterSource.MessageTypes.LOGIN_FAILED;
			Global.mUIReceive.SendMessage("uiToui", param2);
		}
	}

	public void OpenAccountsManager() {
        Global.Alert("360游戏暂不支持个人中心");
	}

	/// <summary>
	/// Needs mIps from an earlier login; otherwise the first SubDoPay alerts and hides JiaZai.
	/// </summary>
	public void ChargeCoin(int coinNum) {
		this.mClientUrlIndex = -1;
		this.SubDoPay(coinNum);
	}

	private void SubDoPay(int coinNum) {
		this.mClientUrlIndex++;
		this.mClientUrl = this.GetClientUrl(this.mIps, this.mClientUrlIndex);
		if (!string.IsNullOrEmpty(this.mClientUrl)) {
			this.StartCoroutine(this.doPay(coinNum));
		}else{
            Global.Alert("充值服务器无响应，请稍后再试");
            Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
		}
	}

    IEnumerator doPay(int coinNum) {
		string zoneId = DisplayMap.mServerId;
		string zoneName = DisplayMap.mServerName;
		// Throws InvalidCastException if the main character is not an InterMsg.InterGhost.
		string username = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName;
		WWWForm sdkForm = new WWWForm();
		sdkForm.AddField("operation", "GET_CPID");
		sdkForm.AddField("zoneId", zoneId);
		sdkForm.AddField("paytouser", this.uid);
		sdkForm.AddField("chrname", username);
		sdkForm.AddField("coinNum", coinNum);
		sdkForm.AddField("zoneName", zoneName);
		WWW getSDKData = new WWW(this.mClientUrl, sdkForm);
		//-----------------------wait result-------------------------
		yield return getSDKData;
		if (getSDKData.error == null) {
			this.log("doCharge getSDKData.text = " + getSDKData.text.Trim());
			this.MoveIpToFirst(this.mClientUrlIndex);
			// JiaZai is hidden on any response, before the body is parsed.
			Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
			bool isServerOk = false;
			try {
				JsonData retData = JsonMapper.ToObject(getSDKData.text.Trim());
				string cpid = (string)retData["cpid"];
				isServerOk = true;
				// The cpid from the server is passed on to the activity with the login parts,
				// zone, name and amount.
				this.sendToAndroid("A_ChargeCoin", this.Mmid, this.musn, zoneId, username, coinNum, cpid);
			}catch {
			}
			if (!isServerOk) {
				Global.Alert("充值暂不可用，请稍后再试。");
			}
		} else {
			this.SubDoPay(coinNum);
		}
	}

	/// <summary>
	/// Reports through IsBackToLogin with true only when the stored token still checks as valid.
	/// </summary>
	public void isSessionValid() {
		this.mClientUrlIndex = -1;
		this.SubIsSessionValid();
	}

	private void SubIsSessionValid() {
		this.mClientUrlIndex++;
		this.mClientUrl = this.GetClientUrl(this.mIps, this.mClientUrlIndex);
		if (!string.IsNullOrEmpty(this.mClientUrl)) {
			this.StartCoroutine(this.checkSession());
		} else {
			Global.mUIReceive.SendMessage("IsBackToLogin", false);
			this.mIsConnecting = false;
		}
	}

	IEnumerator checkSession()
	{
		// Without a stored token the result is false and no request is sent.
		if (string.IsNullOrEmpty(this.Mtoken)) {
			Global.mUIReceive.SendMessage("IsBackToLogin", false);
			this.mIsConnecting = false;
		} else {
			WWWForm sdkForm = new WWWForm();
			sdkForm.AddField("operation", "CHECK_TOKEN");
			sdkForm.AddField("token", this.Mtoken);
			WWW getSDKData = new WWW(this.mClientUrl, sdkForm);
			//-----------------------wait result-------------------------
			yield return getSDKData;
			if (getSDKData.error == null) {
				this.log("doTryLogin, getSDKData.text = " + getSDKData.text.Trim());
				this.MoveIpToFirst(this.mClientUrlIndex);
				bool isSessionOK = false;
				try {
					JsonData loginData = JsonMapper.ToObject(getSDKData.text.Trim());
					string validStr = (string)loginData["valid"];
	                if (validStr == "true") {
	                    isSessionOK = true;
	                }
				}catch {
				}
				Global.mUIReceive.SendMessage("IsBackToLogin", isSessionOK);
				this.mIsConnecting = false;
			} else {
				// A network error retries the next IP; running out of IPs also reports false.
				this.SubIsSessionValid();
			}
		}
	}

	/// <summary>
	/// Runs once per component; later calls keep the current order.
	/// </summary>
	private void SetupIps() {
		if (this.mIps != null) {
			return;
		}
		this.mIps = Initializer.GetInstance().GetAllIps();
		if (PlayerPrefs.HasKey("login_best_ip")) {
			string bestIp = PlayerPrefs.GetString("login_best_ip");
			// Brings the saved IP to the front so it is tried first.
			this.MoveIpToFirst(bestIp);
		}
	}

	private string GetClientUrl(IpAddr[] allIps, int index) {
		if (allIps == null || index < 0 || index >= allIps.Length) {
			return null;
		}
		// The IpAddr is formatted with {0}, so the host text comes from its ToString.
		return string.Format("http://{0}/telnovio360rxly/client.php", allIps[index]);
	}

	private void MoveIpToFirst(int index) {
		if (this.mIps == null || index < 0 || index >= this.mIps.Length) {
			return;
		}
		// Swaps rather than shifts: [A,B,C] with index 2 becomes [C,B,A].
		if (index != 0) {
			IpAddr temp = this.mIps[0];
			this.mIps[0] = this.mIps[index];
			this.mIps[index] = temp;
		}
		// Saved even when index is 0, so the front IP is always the stored one.
		PlayerPrefs.SetString("login_best_ip", this.mIps[0].Ip);
	}

    private void MoveIpToFirst(string ip) {
		if (this.mIps == null) {
			return;
		}
		// Starts at 0 and searches from 1, so no match leaves index 0 and only re-saves the front
		// IP; an empty mIps fails the range check below.
		int index = 0;
		for(int i = 1; i < this.mIps.Length; i++) {
			if (ip == this.mIps[i].Ip) {
				index = i;
				break;
			}
		}
		if (index < 0 || index >= this.mIps.Length) {
			return;
		}
		this.MoveIpToFirst(index);
	}

    public void OnRoleCreate() {

	}
	
	public void OnRoleLevelUp() {

	}
    
	public void OnEnterGame () {
		string zoneId = DisplayMap.mServerId;
		this.sendToAndroid("A_OnEnterGame", this.Mmid, zoneId);
	}

	public void addNotify (int hour, int minute, string title, string content)
	{
		this.sendToAndroid("A_AddNotify", hour, minute, title, content);
	}
	
	/// <summary>
	/// Calls a static method on the SDK class, not on the activity instance as sendToAndroid does.
	/// </summary>
	public void setNotifyEnabled (bool enabled)
	{
		using(AndroidJavaClass jo = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			jo.CallStatic("A_SetNotifyEnabled", enabled);
		}
	}
	
	private void sendToAndroid(string method, params object[] args)
	{
		this.log("sendToAndroid method =" + method);
		// The using block disposes the UnityPlayer class reference after each call.
		using(AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jobACT = jo.GetStatic<AndroidJavaObject>("currentActivity");
			jobACT.Call(method, args);
		}
	}

	public float getBatteryPercent()
	{
		using(AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jobACT = jo.GetStatic<AndroidJavaObject>("currentActivity");
			return jobACT.Call<float>("A_GetBatteryPercent");
		}
	}

	private void log( string msg )
	{
		Debug.Log(msg);
	}

    public string getChannel()
	{
        // A fixed channel name; nothing here depends on the device.
        return "Android_telnovio360rxly";
	}


    public string getVersion()
	{
		using(AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jobACT = jo.GetStatic<AndroidJavaObject>("currentActivity");
			return jobACT.Call<string>("A_GetVersion");
		}
	}
}
