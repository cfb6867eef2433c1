using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;

namespace Host
{
    public static partial class Jobs
    {
        /// <summary>5: the gift claim: BTMsg = TEXT, tap LingQing.</summary>
        [Job("gift")]
        static void Gift(Job job)
        {
            TalkScene(job);
            CZLB panel = Scene.Panel<CZLB>("CZLB", Scene.UIRoot);
            panel.BTMsg = job.Input(0, "");
            // Without any --tap, the claim button is tapped once so the job still sends something.
            if (job.Taps.Count == 0) job.Taps.Add("LingQing");
            Scene.Taps(panel.gameObject, job);
            Scene.PrintRequests(job);
            foreach (InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
                job.Print("bag " + item.mPosition + ": " + item.mTypeID + " x" + item.mZipNum);
        }

        /// <summary>6: the server pushes the offline string (the input, else the role's) → the offline panel.</summary>
        [Job("offline")]
        static void OfflineExp(Job job)
        {
            TalkScene(job);
            // The input replaces the role's offline string before the push, so a test string can
            // be tried without editing the role file.
            if (job.Inputs.Count > 0) Scene.Server.mRole["offline"] = job.Inputs[0];
            Scene.Server.PushOffline();
            Player.Step();
            // The panel exists only as a clone of the offline prefab, hence the "(Clone)" name.
            GameObject panel = Scene.Find(Scene.UIRoot, "Offline(Clone)");
            if (panel == null) { job.Print("no offline panel"); return; }
            Scene.Dump(panel, job);
            // Each pass runs 50 frames and is printed as one second, for at most six passes. The
            // loop also stops once the panel compares equal to null, which in Unity is how a
            // destroyed object reads.
            for (int second = 1; second <= 6 && panel != null; second++)
            {
                Player.Run(50);
                job.Print("after " + second + " s:" + (panel != null ? Sliders(panel) + " countdown " + Label(panel, "Label_Minute") + ":" + Label(panel, "Label_Second") : ""));
                Scene.PrintAlerts(job);
            }
            if (panel == null) { job.Print("offline panel closed"); }
            else Scene.Taps(panel, job);
            Scene.PrintRequests(job);
            job.Print("experience " + Global.mInterClient.mMainCharacter.mExperience + "/" + Global.mInterClient.mMainCharacter.mExperienceNext);
        }

        /// <summary>7: a click on the NPC (input 2, else the role's first) → its dialog (input 1, else the role's) → the rebirth panel.</summary>
        [Job("rebirth")]
        static void Rebirth(Job job)
        {
            GameObject panel = OpenRebirth(job);
            if (panel == null) return;
            Scene.Dump(panel, job);
            // Only the x position is printed.
            job.Print("ji100 x=" + Scene.Find(panel, "ji100").transform.localPosition.x);
            foreach (string tap in job.Taps)
            {
                Scene.Tap(panel, tap, job);
                Player.Run(5);
                Scene.PrintAlerts(job);
                // Taps whose name ends in "Info" open the item tip, so the tip is dumped to show
                // what it holds.
                if (tap.EndsWith("Info")) Scene.Dump(Scene.UI.itemTipPanel.gameObject, job);
                if (tap.StartsWith("Help") || tap.StartsWith("CancleHelp")) Scene.Dump(Scene.Find(panel, "helpPenal"), job);
                job.Print("rebirth panel " + (panel != null ? "open" : "closed") + ", success panel " + (Scene.Find(Scene.UIRoot, "ZhuanshengSucess(Clone)") != null ? "open" : "closed"));
            }
            Scene.PrintRequests(job);
        }

        /// <summary>8: Reborn near the NPC → the success panel spins, fades and closes.</summary>
        [Job("rebirth-done")]
        static void RebirthDone(Job job)
        {
            GameObject rebirth = OpenRebirth(job);
            if (rebirth == null) return;
            Scene.Tap(rebirth, "Reborn", job);
            Player.Step();
            GameObject panel = Scene.Find(Scene.UIRoot, "ZhuanshengSucess(Clone)");
            if (panel == null) { job.Print("no success panel"); return; }
            zhuanshengsucess done = panel.GetComponent<zhuanshengsucess>();
            // Runs 10 frames per pass and stops after 1000 frames at most, giving up to 100 lines,
            // or sooner once the success panel is destroyed.
            for (int frame = 0; frame < 1000 && panel != null; frame += 10)
            {
                job.Print(string.Format("t={0:0.00}s rebirth panel {1}, anim z={2:0.#} alpha BG={3:0.##} anim={4:0.##} title={5:0.##}",
                    Time.time, rebirth != null ? "open" : "closed", done.anim.transform.localEulerAngles.z, done.BG.alpha, done.animPanel.alpha, done.title.alpha));
                Player.Run(10);
            }
            job.Print(string.Format("t={0:0.00}s success panel {1}", Time.time, panel != null ? "open" : "closed"));
        }

        /// <summary>Enters the map, clicks the NPC and returns the rebirth panel its dialog opened.</summary>
        static GameObject OpenRebirth(Job job)
        {
            TalkScene(job);
            Global.mInterClient.EnterMap();
            Player.Step();
            // Input 2 names the NPC id. Without it, the id comes from the first entry of the
            // role's "npcs" list.
            int npc = job.Inputs.Count > 1 ? int.Parse(job.Inputs[1]) : (int)Scene.Server.mRole["npcs"][0]["id"];
            // Input 1 is a file path whose text becomes the dialog the server returns for that
            // NPC.
            if (job.Inputs.Count > 0) Scene.Server.mDialogs[npc] = File.ReadAllText(job.Inputs[0]);
            job.Print("player at " + DisplayMap.mTarget.mLogicPositionX + "," + DisplayMap.mTarget.mLogicPositionY + ", clicks npc " + npc);
            Global.mInterClient.NpcTalk(npc, string.Empty);
            // Forty frames give the dialog time to arrive and open the rebirth panel.
            Player.Run(40);
            Scene.PrintAlerts(job);
            GameObject panel = Scene.Find(Scene.UIRoot, "Zhuansheng(Clone)");
            if (panel == null) job.Print("no rebirth panel");
            return panel;
        }

        /// <summary>The scene of these jobs: the little map, the colour table, the item tip panel and the panel prefabs.</summary>
        static void TalkScene(Job job)
        {
            // This must come before Connect, which reads the role file, and it has no effect when
            // --role was given.
            job.DefaultRole("role-talk.json");
            Scene.Build(job);
            // A static field, so its value carries over to every LittleMap in this run.
            LittleMap.OffDeadTime = 0;
            UIMsgReceive ui = Scene.UI;
            // The little map is created only once, so an existing one is kept.
            if (ui.littleMap == null) ui.littleMap = Scene.Panel<LittleMap>("LittleMap", Scene.UIRoot);
            Scene.Panel<coordinate>("coordinate", Scene.UIRoot);
            Scene.ItemTip();
            // The offline, rebirth and success panels are built under the inactive Prefabs holder,
            // so their scripts run only in the clones the UI makes from them.
            Offline offline = Scene.Panel<Offline>("Offline", Scene.Prefabs);
            UnityEngine.Object.Destroy(offline.mlittleMap.gameObject);
            offline.mlittleMap = null; // a prefab holds no scene object
            offline.LevelUpTitle.SetActive(false);
            offline.LevelUpTitleDouble.SetActive(false);
            ui.OfflinePrefab = offline.gameObject;
            Zhuanshengshizhe rebirth = Scene.Panel<Zhuanshengshizhe>("Zhuansheng", Scene.Prefabs);
            rebirth.message = string.Empty; // a prefab's string fields are never null
            rebirth.mTextures = new List<UITexture> { Scene.Child(rebirth.gameObject, "Item1").AddComponent<UITexture>(), Scene.Child(rebirth.gameObject, "Item2").AddComponent<UITexture>() };
            rebirth.IconShader = new Shader();
            // With the label moved under the help panel, hiding the help panel also hides the
            // label.
            rebirth.HelpLabel.transform.parent = rebirth.helpPenal.transform;
            rebirth.helpPenal.SetActive(false);
            rebirth.completed.gameObject.SetActive(false);
            ui.ZhuanshengPrefab = rebirth.gameObject;
            zhuanshengsucess done = Scene.Panel<zhuanshengsucess>("ZhuanshengSucess", Scene.Prefabs);
            // These three timings set how long the success panel spins and fades in RebirthDone's
            // printout.
            done.validTime = 1f;
            done.alphaTime = 0.5f;
            done.rotateRatio = 180f;
            ui.ZhuanshengSucessPrefab = done.gameObject;
            // Connect comes last, so every prefab is already on the UI root when the game is
            // entered.
            Scene.Connect(job);
        }

        /// <summary>
        /// Builds one line from the panel's sliders, each as " name=value" rounded to three
        /// decimals, for example " S=0.25", followed by whether each level-up title is shown or
        /// hidden.
        /// </summary>
        static string Sliders(GameObject panel)
        {
            StringBuilder sb = new StringBuilder();
            foreach (UISlider s in panel.GetComponentsInChildren<UISlider>())
                sb.Append(' ').Append(s.name).Append('=').Append(s.sliderValue.ToString("0.###"));
            foreach (string title in new[] { "LevelUpTitle", "LevelUpTitleDouble" })
                sb.Append(' ').Append(title).Append(Scene.Find(panel, title).activeSelf ? " shown" : " hidden");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the text of the UILabel on the object with this name, searched at any depth below
        /// the panel.
        /// </summary>
        static string Label(GameObject panel, string name)
        {
            return Scene.Find(panel, name).GetComponent<UILabel>().text;
        }
    }
}
