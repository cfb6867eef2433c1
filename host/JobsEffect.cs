/*
 * Two jobs build the map scene, load map "xhc", send server messages and watch the tk2d sprites
 * under GameRoot frame by frame. Sprites renders every sprite that has a collection as one line
 * and gives each a stable label in the names dictionary the first time it is seen. Watch steps
 * frames and prints that line whenever it changes, until its done test passes or its game-time
 * budget runs out, with a cap on printed lines. Count and Pool tally GameRoot children by name,
 * Pool splitting "AttackEffect" objects into active and inactive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Jobs
    {
        /// <summary>What each effect sprite on the map shows: animation, frame, place, turn, scale.</summary>
        static string Sprites(Dictionary<tk2dSprite, string> names)
        {
            List<string> parts = new List<string>();
            foreach (tk2dSprite s in Scene.GameRoot.GetComponentsInChildren<tk2dSprite>())
            {
                // Sprites without a Collection are skipped and get no label.
                if (s.Collection == null) continue;
                // A direct child of GameRoot is labelled with its name plus the dictionary's count
                // at first sight, so the third new "AttackEffect" becomes "AttackEffect2" and
                // equally named copies stay apart; deeper sprites get parent/name.
                if (!names.ContainsKey(s))
                    names[s] = s.transform.parent == Scene.GameRoot.transform ? s.name + names.Count : s.transform.parent.name + "/" + s.name;
                Vector3 p = s.transform.localPosition;
                // A y rotation of exactly 180 prints " mirrored", and an x scale other than 1
                // prints with two decimals, e.g. " scale 0.50".
                parts.Add(string.Format("{0} {1}#{2} ({3},{4},{5}){6}{7}", names[s], s.Collection.name, s.spriteId, p.x, p.y, p.z,
                    s.transform.localEulerAngles.y == 180 ? " mirrored" : "", s.transform.localScale.x != 1 ? " scale " + s.transform.localScale.x.ToString("0.00") : ""));
            }
            return string.Join(" | ", parts);
        }

        /// <summary>Runs frames, printing each change of the effect sprites (the first lines of them).</summary>
        static void Watch(Job job, System.Func<bool> done, float seconds, int lines, System.Func<string> extra = null, bool fromNow = false)
        {
            Dictionary<tk2dSprite, string> names = new Dictionary<tk2dSprite, string>();
            // With fromNow the current state is printed first as a baseline; otherwise last starts
            // empty and the first change prints.
            string last = fromNow ? Sprites(names) : "";
            int printed = 0;
            if (last != "" && printed++ < lines) job.Print(string.Format("t={0:0.00} {1}", Time.time, last));
            // The end time is game time, advanced by Player.Step.
            float end = Time.time + seconds;
            while (!done() && Time.time < end)
            {
                Player.Step();
                string now = Sprites(names);
                // When all sprites vanish "no effect sprites" prints once; last then holds that
                // text, so later empty frames produce an equal line and print nothing.
                if (now == "" && last != "") now = "no effect sprites";
                // printed rises once per change, so after lines changes frames still run until
                // done or timeout but nothing more prints.
                if (now != last && now != "" && printed++ < lines) job.Print(string.Format("t={0:0.00} {1}{2}", Time.time, now, extra != null ? extra() : ""));
                last = now;
            }
        }

        static int Count(string name)
        {
            int n = 0;
            foreach (Transform t in Scene.GameRoot.transform)
                if (t.name == name) n++;
            return n;
        }

        static string Pool()
        {
            int free = 0, used = 0;
            foreach (Transform t in Scene.GameRoot.transform)
                if (t.name == "AttackEffect") { if (t.gameObject.activeSelf) used++; else free++; }
            return "pooled sprites: " + free + " free, " + used + " in use";
        }

        /// <summary>19: the game server sends skill effect SKILL cast by OWNER (the main player) on PARAMID at X Y.</summary>
        [Job("effect")]
        static void Effect(Job job)
        {
            DisplayGround ground = BuildMap(job);
            LoadMap(job, ground, "xhc");
            DisplayObjectPlayer me = DisplayMap.mTarget;
            // Defaults: skill 402, owner the main player's mParam, param 0, and a spot three cells
            // right of the player on the same row.
            int skill = int.Parse(job.Input(0, "402"));
            int owner = int.Parse(job.Input(1, me.mParam.ToString()));
            int param = int.Parse(job.Input(2, "0"));
            int x = int.Parse(job.Input(3, (me.mLogicPositionX + 3).ToString()));
            int y = int.Parse(job.Input(4, me.mLogicPositionY.ToString()));
            GameMsgReceive receive = Scene.GameRoot.GetComponent<GameMsgReceive>();
            PrintFetches(job);
            // Sent so that it arrives in a frame where the ground redraws: its first frame is drawn.
            Player.Step();
            job.Print(string.Format("t={0:0.00} effect {1} owner {2} param {3} at ({4},{5})", Time.time, skill, owner, param, x, y));
            // The message goes out between two steps, so the following step is the one that
            // receives it.
            Scene.Server.SendEffect(skill, owner, param, x, y);
            Player.Step();
            // Only the first entry of receive.mEffects is named.
            job.Print(receive.mEffects.Count > 0 ? "playing " + receive.mEffects[0].GetType().Name : "nothing played");
            foreach (DisplayPixesObject o in DisplayMap.mLayerMid.mObjs)
                foreach (DisplayEffectMC e in ((DisplayObjectPlayer)o).mEffects)
                    job.Print(o.name + " carries " + e.GetType().Name + (e.mPlayFlag ? "" : " (not playing)"));
            // With nothing playing there is no effect to watch.
            if (receive.mEffects.Count == 0) return;
            float start = Time.time;
            // Watches until receive.mEffects empties or 12 s pass, printing up to 14 lines with
            // the current state as baseline.
            Watch(job, () => receive.mEffects.Count == 0, 12, 14, null, true);
            job.Print(receive.mEffects.Count == 0 ? string.Format("t={0:0.00} complete after {1:0.00} s", Time.time, Time.time - start) : string.Format("t={0:0.00} still playing", Time.time));
            job.Print(Pool());
        }

        /// <summary>
        /// 20: each ID enters state 7 (-ID leaves it) in turn, 0.6 s apart, then 1.5 s more. The
        /// first death loads the animation.
        /// </summary>
        [Job("die")]
        static void Die(Job job)
        {
            DisplayGround ground = BuildMap(job);
            LoadMap(job, ground, "xhc");
            PrintFetches(job);
            // Default sequence: 1003 enters, 1002 enters, then 1003 leaves.
            List<string> ids = job.Inputs.Count > 0 ? job.Inputs : new List<string> { "1003", "1002", "-1003" };
            for (int i = 0; i < ids.Count; i++)
            {
                int id = int.Parse(ids[i]);
                // The object is found by the absolute id, so -1003 finds the same player as 1003.
                DisplayObjectPlayer p = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)System.Math.Abs(id));
                job.Print(string.Format("t={0:0.00} {1} (direction {2}) {3} state 7", Time.time, p.name, p.mPlayer.Direction, id > 0 ? "enters" : "leaves"));
                // A positive id sends state 7, a negative one state 0.
                Scene.Server.SendState(System.Math.Abs(id), id > 0 ? 7 : 0);
                // Waits 0.6 s between ids and 1.5 s after the last; each printed change appends,
                // for every DisplayDieEffect, its target's name, text name and whether its
                // clothing sprite is shown.
                Watch(job, () => false, i < ids.Count - 1 ? 0.6f : 1.5f, 20, () => string.Concat(Scene.GameRoot.GetComponentsInChildren<DisplayDieEffect>().Select(d =>
                    string.Format(" | on {0}: name \"{1}\", clothing {2}", d.mTarget.name, d.mTarget.mTextName.text, d.mTarget.Clothing_sprite.gameObject.activeSelf ? "shown" : "hidden"))));
                job.Print("death effects on: " + string.Join(", ", Scene.GameRoot.GetComponentsInChildren<DisplayDieEffect>().Select(d => d.mTarget.name)));
            }
        }
    }
}
