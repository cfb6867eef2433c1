// Stand-in for the Android activity that carries the platform's sign-in and payment SDK (reached as
// UnityPlayer.currentActivity, and as the SDK's class for its static calls). It records what the game
// asks of it; sign-in answers with the account it is given; payment never completes: it stays unpaid.
using System.Collections.Generic;

public class PlatformActivity
{
    // The account "MID!TOKEN!USER" the user signs in with at the next A_Login; null: the sign-in stays open.
    public string Account;
    public float BatteryPercent = 100f;
    public string Version = "1.0.0";
    public bool NotifyEnabled = true;
    public List<string> Calls = new List<string>();

    public void A_Login()
    {
        Calls.Add("A_Login()");
        if (Account != null)
        {
            string account = Account;
            Account = null;
            UnityPlayer.UnitySendMessage("AF_Recieve", "U3D_TryLogin", account);
        }
    }

    public void A_Message(string text)
    {
        Calls.Add("A_Message(" + text + ")");
    }

    public void A_CheckUpdate()
    {
        Calls.Add("A_CheckUpdate()");
    }

    public void A_OnEnterGame(string mid, string zoneId)
    {
        Calls.Add("A_OnEnterGame(" + mid + ", " + zoneId + ")");
    }

    public void A_AddNotify(int hour, int minute, string title, string content)
    {
        Calls.Add("A_AddNotify(" + hour + ", " + minute + ", " + title + ", " + content + ")");
    }

    public static void A_SetNotifyEnabled(bool enabled)
    {
        UnityPlayer.currentActivity.NotifyEnabled = enabled;
        UnityPlayer.currentActivity.Calls.Add("A_SetNotifyEnabled(" + enabled + ")");
    }

    public void A_QuitDialog()
    {
        Calls.Add("A_QuitDialog()");
    }

    public float A_GetBatteryPercent()
    {
        return BatteryPercent;
    }

    public string A_GetVersion()
    {
        return Version;
    }

    // The SDK's payment page for the order: no payment is made here, so no coins are granted.
    public void A_ChargeCoin(string mid, string user, string zoneId, string name, int coins, string cpid)
    {
        Calls.Add("A_ChargeCoin(" + mid + ", " + user + ", " + zoneId + ", " + name + ", " + coins + ", " + cpid + "): unpaid");
    }
}
