using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using InterSource;

namespace Host
{
    public static partial class Jobs
    {
        const string SampleAccount = "1001!tok-1001!player1";
        static PlatformActivity mActivity;
        static AccountServer mAccounts;

        /// <summary>1: the platform signs in with the account → the token is checked → the UI is told.</summary>
        [Job("login")]
        static void Login(Job job)
        {
            StartPlatform(job, job.Input(0, SampleAccount), job.Input(1, "accounts.json"), false);
        }

        /// <summary>2: the session check after a login, then the platform's back-to-login out of and in the game.</summary>
        [Job("session")]
        static void Session(Job job)
        {
            Recieve recieve = StartPlatform(job, job.Input(0, SampleAccount), "accounts.json", false);
            job.Print("> isSessionValid");
            recieve.isSessionValid();
            Player.Run(5);
            PrintPlatform(job);
            job.Print("> U3D_BackToLogin, no main player");
            UnityPlayer.UnitySendMessage("AF_Recieve", "U3D_BackToLogin", "");
            Player.Run(5);
            PrintPlatform(job);
            job.Print("> U3D_BackToLogin, in game");
            DisplayMap.mTarget = Scene.Child(Scene.GameRoot, "MainPlayer").AddComponent<DisplayObjectPlayer>();
            Scene.OnShutdown.Add(() => DisplayMap.mTarget = null);
            Scene.UI.LoginPanel.SetActive(false);
            UnityPlayer.UnitySendMessage("AF_Recieve", "U3D_BackToLogin", "");
            Player.Run(5);
            PrintPlatform(job);
        }

        /// <summary>3: charge MONEY [ACCOUNTS-FILE|down]: tap chongzhi after a login, in the game.</summary>
        [Job("charge")]
        static void Charge(Job job)
        {
            string data = job.Input(1, "accounts.json");
            StartPlatform(job, SampleAccount, data == "down" ? "accounts.json" : data, true);
            if (data == "down")
            {
                mAccounts.Stop();
                job.Print("account server stopped");
            }
            GameObject obj = Scene.Child(Scene.UIRoot, "CZPrefab");
            CZPrefab panel = obj.AddComponent<CZPrefab>();
            panel._UIMsgReceive = Scene.UI;
            Scene.Fill(panel, obj);
            panel.Money = int.Parse(job.Input(0, "6"));
            Player.Step();
            Scene.Tap(obj, "chongzhi", job);
            job.Print("JiaZai: " + (Scene.UI.JiaZai.activeSelf ? "shown" : "hidden"));
            Player.Run(5);
            PrintPlatform(job);
        }

        /// <summary>4: the activity's other calls, in the game after a login.</summary>
        [Job("platform")]
        static void PlatformCalls(Job job)
        {
            Recieve recieve = StartPlatform(job, SampleAccount, "accounts.json", true);
            Action<string, Func<object>> call = (name, f) =>
            {
                object answer = f();
                job.Print("> " + name + (answer != null ? ": " + answer : ""));
                Player.Step();
                foreach (string c in mActivity.Calls) job.Print("platform got: " + c);
                mActivity.Calls.Clear();
                Scene.PrintAlerts(job);
            };
            call("OnEnterGame", () => { recieve.OnEnterGame(); return null; });
            call("addNotify", () => { recieve.addNotify(20, 30, "Boss", "The boss appears at 20:30"); return null; });
            call("setNotifyEnabled(false)", () => { recieve.setNotifyEnabled(false); return null; });
            call("getBatteryPercent", () => recieve.getBatteryPercent());
            call("getVersion", () => recieve.getVersion());
            call("getChannel", () => recieve.getChannel());
            call("OpenAccountsManager", () => { recieve.OpenAccountsManager(); return null; });
            call("key Escape", () => { Input.PressKey(KeyCode.Escape); return null; });
            call("SwitchAccount", () => { recieve.SwitchAccount(); return null; });
        }

        /// <summary>
        /// The scene with "AF_Recieve", the login screen, the platform's activity signing in with account,
        /// and the account server with the data file (a name in its folder, a path, or "none" for no server);
        /// then the login, which the login jobs show as a tap, and for the other jobs the game entered.
        /// </summary>
        static Recieve StartPlatform(Job job, string account, string data, bool inGame)
        {
            Scene.Build(job);
            Scene.UI.LoginPanel = Scene.Child(Scene.UIRoot, "Login");
            Scene.UIRoot.AddComponent<Scene.UiLog>().mJob = job;
            Recieve recieve = new GameObject("AF_Recieve").AddComponent<Recieve>();
            mActivity = new PlatformActivity();
            mActivity.Account = account;
            UnityPlayer.currentActivity = mActivity;
            AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
            FieldInfo sdkClass = typeof(Recieve).GetField("SDK_JAVA_CLASS", BindingFlags.NonPublic | BindingFlags.Static);
            AndroidJavaObject.Register((string)sdkClass.GetValue(null), typeof(PlatformActivity));
            mAccounts = null;
            if (data != "none")
            {
                string path = File.Exists(data) ? data : Path.Combine(AppContext.BaseDirectory, "AccountServer", data);
                mAccounts = AccountServer.FromFile(path);
                mAccounts.Start(config.ACCOUNT_PORT);
                Scene.OnShutdown.Add(mAccounts.Stop);
            }
            if (!inGame) job.Print("> Login");
            recieve.Login();
            Player.Run(5);
            if (inGame) Scene.Connect(job);
            PrintPlatform(job);
            return recieve;
        }

        /// <summary>What reached the activity and the account server since last time, and what the UI shows.</summary>
        static void PrintPlatform(Job job)
        {
            foreach (string call in mActivity.Calls) job.Print("platform got: " + call);
            mActivity.Calls.Clear();
            if (mAccounts != null)
            {
                lock (mAccounts.Requests)
                {
                    foreach (string r in mAccounts.Requests) job.Print("account server got: " + r);
                    mAccounts.Requests.Clear();
                }
            }
            Scene.PrintAlerts(job);
            job.Print("login screen: " + (Scene.UI.LoginPanel.activeSelf ? "shown" : "hidden") + ", JiaZai: " + (Scene.UI.JiaZai.activeSelf ? "shown" : "hidden"));
            job.Print("login_best_ip: " + PlayerPrefs.GetString("login_best_ip"));
        }
    }
}
