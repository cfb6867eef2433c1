/*
 * Runs the host's login, session, charge and platform jobs and checks, in order, what the UI, the
 * platform layer and the account server received. Login and session arguments have three parts
 * split by '!'. A token the account server does not know, or a "none" or "down" argument, drives
 * the failure paths. Run also fails a test when the engine logged any error.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlatformTests
    {
        static string Run(params string[] args)
        {
            string output = Host.Run(args);
            Assert.Empty(Player.Errors);
            return output;
        }

        [Fact]
        public void LoginChecksTheTokenAtTheSecondAddressAndKeepsIt()
        {
            string output = Run("login", "1001!tok-1001!player1");
            Assert.Contains("ui got: LOGIN_SUCCESS uid=telnovio360rxly_1001", output);
            Assert.Contains("platform got: A_CheckUpdate()", output);
            Assert.Contains("account server got: CHECK_TOKEN tok-1001", output);
            Assert.Contains("login screen: hidden", output);
            // A successful check leaves the account server's address in login_best_ip.
            Assert.Contains("login_best_ip: 127.0.0.1:18080", output);
        }

        [Fact]
        public void LoginFailsBackToThePlatformsSignIn()
        {
            string output = Run("login", "1001!tok-unknown!player1");
            // After a rejected token the message is shown, and then the platform sign-in is asked
            // for again.
            Assert.Contains("platform got: A_Login()\nplatform got: A_Message(登录会话验证失效，请重新登录)\nplatform got: A_Login()", output);
            Assert.DoesNotContain("LOGIN_SUCCESS", output);
            output = Run("login", "1001!tok-1001!player1", "none");
            Assert.Contains("platform got: A_Message(登录服务器无响应，请重新登录)\nplatform got: A_Login()", output);
            // With no server answering, login_best_ip is left empty.
            Assert.Contains("login_best_ip: \n", output);
        }

        [Fact]
        public void SessionCheckAndBackToLogin()
        {
            string output = Run("session");
            Assert.Contains("> isSessionValid\nui got: IsBackToLogin(True)\naccount server got: CHECK_TOKEN tok-1001", output);
            // Going back to login depends on the game state: without a main player the panels are
            // cleared and the platform sign-in is called, while in game only LOGIN_FAILED is sent.
            Assert.Contains("> U3D_BackToLogin, no main player\nui got: PANDEL_CLEAR\nui got: LOGIN_SHOW\nplatform got: A_Login()\nlogin screen: shown", output);
            Assert.Contains("> U3D_BackToLogin, in game\nui got: LOGIN_FAILED\nlogin screen: shown", output);
            output = Run("session", "1001!tok-unknown!player1");
            Assert.Contains("> isSessionValid\nui got: IsBackToLogin(False)\nlogin screen: shown", output);
        }

        [Fact]
        public void ChargeOrdersAndLeavesItUnpaid()
        {
            string output = Run("charge", "6");
            Assert.Contains("> tap chongzhi\nJiaZai: shown", output);
            // The amount 6 given on the command line reaches the order request as 600 coins.
            Assert.Contains("account server got: GET_CPID zone 1 本地一区, user telnovio360rxly_1001, name 烈火战士, coins 600", output);
            Assert.Contains("platform got: A_ChargeCoin(1001, player1, 1, 烈火战士, 600, 00000001)", output);
            // The loading indicator is hidden at the end even though the order stays unpaid.
            Assert.EndsWith("JiaZai: hidden\nlogin_best_ip: 127.0.0.1:18080\n", output);
        }

        [Fact]
        public void ChargeWithTheServerDownOrWithoutOrders()
        {
            string output = Run("charge", "6", "down");
            Assert.Contains("Alert: 充值服务器无响应，请稍后再试", output);
            Assert.DoesNotContain("A_ChargeCoin", output);
            Assert.EndsWith("JiaZai: hidden\nlogin_best_ip: 127.0.0.1:18080\n", output);
            string data = Path.GetTempFileName();
            // A data file with charging set to false makes the server refuse orders; the file is
            // deleted right after the run.
            File.WriteAllText(data, "{\"tokens\": [\"tok-1001\"], \"charging\": false}");
            output = Run("charge", "6", data);
            File.Delete(data);
            Assert.Contains("Alert: 充值暂不可用，请稍后再试。", output);
            Assert.DoesNotContain("A_ChargeCoin", output);
        }

        [Fact]
        public void PlatformCallsReachTheActivity()
        {
            string output = Run("platform");
            Assert.Contains("> OnEnterGame\nplatform got: A_OnEnterGame(1001, 1)", output);
            Assert.Contains("platform got: A_AddNotify(20, 30, Boss, The boss appears at 20:30)", output);
            Assert.Contains("platform got: A_SetNotifyEnabled(False)", output);
            Assert.Contains("> getBatteryPercent: 100\n> getVersion: 1.0.0\n> getChannel: Android_telnovio360rxly", output);
            Assert.Contains("Alert: 360游戏暂不支持个人中心", output);
            // Escape is routed to the platform's quit dialog.
            Assert.Contains("> key Escape\nplatform got: A_QuitDialog()", output);
            Assert.Contains("> SwitchAccount\nplatform got: A_Login()", output);
        }
    }
}
