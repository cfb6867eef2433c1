/*
 * Runs the host's gift, offline, rebirth and rebirth-done jobs and checks the panel labels, server
 * requests and alerts they print. Offline is the data string the offline job takes; Temp writes
 * text to a temporary file for arguments that are paths. Run fails a test when the engine logged
 * any error, in addition to Host.Run's check of the exit code.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class TalkTests
    {
        const string Offline = "3725#1800;500#1000;300,10,800,1000,0#600,20,100,1200,1";

        static string Run(params string[] args)
        {
            string output = Host.Run(args);
            Assert.Empty(UnityEngine.Player.Errors);
            return output;
        }

        static string Temp(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void GiftClaimReachesServerAndBag()
        {
            // The claim code is sent as the third argument of the IconTalk request.
            string output = Run("gift", "jf100");
            Assert.Contains("server got: IconTalk[\"jfdh\",\"\",\"jf100\"]", output);
            Assert.Contains("Alert: 领取成功", output);
            Assert.Contains("bag 1: 18005 x2", output);
        }

        [Fact]
        public void OfflinePanelFillsGrowsCountsDownAndClaims()
        {
            string output = Run("offline", Offline, "--tap", "AddExp");
            Assert.Contains("LabelHour label=\"01\"", output);
            Assert.Contains("LabelMinute label=\"02\"", output);
            Assert.Contains("LabelYuanBaoDouble label=\"（花费20元宝）\"", output);
            // The login time 600 is taken off the dead time 1800: 20:00 left.
            Assert.Contains("Label_Minute label=\"20\"", output);
            // After one second the countdown shows 19:59, one second below the 20:00 it starts
            // from.
            Assert.Contains("after 1 s: SliderExp=0.5 SliderExp2=0.8 SliderExp3=0 SliderExpDouble=0.5 SliderExpDouble2=1 SliderExpDouble3=0.083 LevelUpTitle hidden LevelUpTitleDouble shown countdown 19:59", output);
            // Tapping AddExp sends the claim with "1", and the experience then reads 800/1000.
            Assert.Contains("server got: IconTalk[\"lxgj\",\"\",\"1\"]", output);
            Assert.Contains("experience 800/1000", output);
        }

        [Fact]
        public void OfflineRunOutClosesThePanel()
        {
            // Already run out at login: reported after the first second.
            string output = Run("offline", "3725#600;500#1000;300,10,800,1000,0#600,20,100,1200,1");
            // Carriage returns are removed before matching, so the check holds whichever line
            // ending the output uses.
            Assert.Contains("after 1 s:\nAlert: 对不起，离线经验已销毁，请珍惜下次领取时间！\noffline panel closed", output.Replace("\r", ""));
            // Five seconds left: the countdown reaches 0, then the same.
            output = Run("offline", "59#605;500#1000;300,10,800,1000,0#600,20,100,1200,1", "--tap", "AddExp");
            Assert.Contains("countdown 00:01", output);
            Assert.Contains("Alert: 对不起，离线经验已销毁，请珍惜下次领取时间！\noffline panel closed", output.Replace("\r", ""));
            // No claim is sent once the time has run out.
            Assert.DoesNotContain("lxgj", output);
        }

        [Fact]
        public void RebirthPanelShowsTheDialogAndReborns()
        {
            // Creating the directory first keeps Delete from throwing when it is missing; emptying
            // the cache makes both item icons download again.
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "app", "cache"));
            Directory.Delete(Path.Combine(AppContext.BaseDirectory, "app", "cache"), true);
            string output = Run("rebirth", "--tap", "Help", "--tap", "zhuanshengdanInfo", "--tap", "Reborn");
            Assert.Contains("GoldLabel label=\"[ffff00]2E300W[-]\"", output);
            Assert.Contains("levelZhuan label=\"2转\"", output);
            Assert.Contains("ShenmiaowanLabel label=\"[ff0000]3[-][00ff00] / 5[-]\"", output);
            Assert.Contains("ZhuanshengdanLabel label=\"[00ff00]1[-][00ff00] / 1[-]\"", output);
            Assert.Contains("ji100 x=180", output);
            // One icon's definition was held, the other was asked for; both downloaded.
            Assert.Contains("server got: GetItemDesp[18102,\"\"]", output);
            Assert.Contains("Item1 texture=32x32", output);
            Assert.Contains("Item2 texture=32x32", output);
            Assert.Contains("HelpLabel label=\"转生条件：\\n1. 等级达到2转80级\\n2. 消耗金币、神妙丸和转生丹\"", output);
            Assert.Contains("mLabel label=\"[fedc33]转生丹\\n[ffff00]转生所需的丹药\"", output);
            Assert.Contains("server got: NpcTalk[2001,\"reborn\"]", output);
            Assert.Contains("rebirth panel closed, success panel open", output);
        }

        [Fact]
        public void RebirthRefusedFarOrAbsentAndDialogWithoutValue()
        {
            // The player at (29, 20) is six columns from the NPC at (23, 25), one more than the
            // five allowed.
            string far = Temp("{\"character\": {\"id\": 1, \"name\": \"a\", \"exp\": 0, \"expNext\": 1, \"x\": 29, \"y\": 20}, \"items\": [], \"defs\": [],"
                + " \"map\": {\"id\": \"m\", \"name\": \"m\", \"width\": 60, \"height\": 40}, \"npcs\": [{\"id\": 2001, \"name\": \"n\", \"x\": 23, \"y\": 25, \"dialog\": \"走开\"}]}");
            // At (28, 20) both distances are exactly five: 28-23 and 25-20.
            string near = Temp("{\"character\": {\"id\": 1, \"name\": \"a\", \"exp\": 0, \"expNext\": 1, \"x\": 28, \"y\": 20}, \"items\": [], \"defs\": [],"
                + " \"map\": {\"id\": \"m\", \"name\": \"m\", \"width\": 60, \"height\": 40}, \"npcs\": [{\"id\": 2001, \"name\": \"n\", \"x\": 23, \"y\": 25, \"dialog\": \"走开\"}]}");
            // Both argument sets must end in the same refusal: the role placed too far, and the
            // form that takes a text file and a number.
            foreach (string[] args in new[] {
                new[] { "rebirth", "--role", far, "--tap", "Reborn" },
                new[] { "rebirth", Temp("走开"), "2009", "--tap", "Reborn" } })
            {
                string output = Run(args);
                Assert.Contains("Alert: 距离太远了！", output);
                Assert.Contains("rebirth panel closed, success panel closed", output);
                // On a refusal no reborn request reaches the server.
                Assert.DoesNotContain("reborn", output);
            }
            // Five tiles on both axes is near enough; a dialog without <value> is shown as it is.
            string done = Run("rebirth", "--role", near, "--tap", "Reborn");
            Assert.Contains("content (hidden)", done);
            Assert.Contains("completed label=\"走开\"", done);
            Assert.Contains("rebirth panel closed, success panel open", done);
        }

        [Fact]
        public void RebirthSuccessSpinsFadesAndCloses()
        {
            string output = Run("rebirth-done");
            Assert.Contains("rebirth panel open, anim z=0 alpha BG=1", output);
            // On closing, the animation is at z=-36 with all alphas still at 1; the fade then
            // lowers them together, as the 0.6 values show.
            Assert.Contains("rebirth panel closed, anim z=-36 alpha BG=1 anim=1 title=1", output);
            Assert.Contains("alpha BG=0.6 anim=0.6 title=0.6", output);
            Assert.Contains("success panel closed", output);
        }
    }
}
