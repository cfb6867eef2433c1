/*
 * Three jobs each build the scene, drive frames through Player and print what they see. The title
 * job steps 60 frames and prints only when the title sprite name changes. The frame job sizes a bg
 * panel from the first two inputs and dumps its hierarchy once after one step and again after
 * Init, then lists each sprite's pivot. The urls job hands every input to TryAllUrls and runs
 * frames until either callback sets the shared done flag or RunUntil reaches its limit of 500.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Jobs
    {
        /// <summary>14: the title sprite alternates every 0.2 s.</summary>
        [Job("title")]
        static void Title(Job job)
        {
            Scene.Build(job);
            ZhanShenTitle title = Scene.Panel<ZhanShenTitle>("ZhanShenTitle", Scene.UIRoot);
            // Seeding last with the starting sprite keeps the initial state from being printed, so
            // only swaps are logged, each with the game time.
            string last = title.Title.spriteName;
            for (int frame = 1; frame <= 60; frame++)
            {
                Player.Step();
                if (title.Title.spriteName != last)
                {
                    last = title.Title.spriteName;
                    job.Print(string.Format("t={0:0.00}s sprite={1}", Time.time, last));
                }
            }
        }

        /// <summary>15: a large frame laid out in Start, then by Init.</summary>
        [Job("frame")]
        static void Frame(Job job)
        {
            Scene.Build(job);
            bg frame = Scene.Panel<bg>("Frame", Scene.UIRoot);
            // Width and height come from inputs 0 and 1, defaulting to "400" and "300";
            // float.Parse throws on non-numeric input.
            frame.width = float.Parse(job.Input(0, "400"));
            frame.height = float.Parse(job.Input(1, "300"));
            // The prefab's corners are 40 units square and its edges 10 thick.
            foreach (UISprite corner in new[] { frame.LTSprite, frame.LBSprite, frame.RTSprite, frame.RBSprite })
                corner.transform.localScale = new Vector3(40, 40, 1);
            foreach (UISprite edge in new[] { frame.LSprite, frame.RSprite, frame.TSprite, frame.BSprite })
                edge.transform.localScale = new Vector3(10, 10, 1);
            // One step runs the component's Start, so the first dump shows the Start layout; Init
            // is then called directly for the second dump.
            Player.Step();
            job.Print("Start (large frame):");
            Scene.Dump(frame.gameObject, job, true);
            frame.Init();
            job.Print("Init:");
            Scene.Dump(frame.gameObject, job, true);
            foreach (UISprite s in frame.GetComponentsInChildren<UISprite>())
                job.Print(s.name + " pivot=" + s.pivot);
        }

        /// <summary>17: tries the URLs in order; the first answer wins, else all failures are reported.</summary>
        [Job("urls")]
        static void Urls(Job job)
        {
            Scene.Build(job);
            MonoBehaviour runner = Scene.UIRoot.GetComponent<UIMsgReceive>();
            // done is captured by both callbacks and polled by RunUntil, so whichever callback
            // fires first ends the wait.
            bool done = false;
            TryAllUrls tries = new TryAllUrls(runner, job.Inputs.ToArray(), null,
                www =>
                {
                    job.Print("success: " + www.url + " (" + www.bytes.Length + " bytes)");
                    done = true;
                },
                list =>
                {
                    job.Print("all failed (" + list.Count + "):");
                    foreach (WWW www in list) job.Print("  " + www.url + ": " + www.error);
                    done = true;
                });
            tries.Connect();
            Player.RunUntil(() => done, 500);
        }
    }
}
