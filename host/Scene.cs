using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using InterMsg;
using InterSource;

namespace Host
{
    /// <summary>
    /// The scene the game's scripts expect, built as its prefabs would be, and the host's view of it.
    /// </summary>
    public static class Scene
    {
        public static GameObject UIRoot;
        public static UIMsgReceive UI;
        public static GameObject GameRoot;
        public static GameObject TopAnchor;
        public static GameObject Prefabs;
        public static GameServer Server;
        public static List<Action> OnShutdown = new List<Action>();

        public static void Reset()
        {
            Player.Reset();
            Global.mInterClient = null;
            Global.netload = null;
            Global.mUIReceive = null;
            Global.mGameReceive = null;
        }

        public static void Shutdown()
        {
            foreach (Action a in OnShutdown) a();
            OnShutdown.Clear();
        }

        /// <summary>
        /// The fixed objects: camera, UI root with UIMsgReceive, game root, TopAnchor, and the
        /// holder of the prefabs, inactive so that a prefab runs nothing until it is cloned.
        /// </summary>
        public static void Build(Job job)
        {
            new GameObject("Camera").AddComponent<Camera>();
            UIRoot = new GameObject("UIRoot");
            UI = UIRoot.AddComponent<UIMsgReceive>();
            UI.JiaZai = Child(UIRoot, "JiaZai");
            UI.JiaZai.SetActive(false);
            UI.AlertPanel = Child(UIRoot, "Alert");
            UI.AlertLabel = UI.AlertPanel.AddComponent<UILabel>();
            UI.AlertPanel.SetActive(false);
            TopAnchor = Child(UIRoot, "TopAnchor");
            GameRoot = new GameObject("GameRoot");
            GameRoot.AddComponent<GameMsgReceive>();
            Global.mUIReceive = UIRoot;
            Global.mGameReceive = GameRoot;
            Global.netload = new NetLoad();
            Prefabs = new GameObject("Prefabs");
            Prefabs.SetActive(false);
        }

        /// <summary>The item tip panel, hidden until an item is shown.</summary>
        public static void ItemTip()
        {
            UI.itemTipPanel = Panel<ItemTipPanel>("ItemTipPanel", UIRoot);
            UI.itemTipPanel.gameObject.SetActive(false);
        }

        /// <summary>The game server stand-in with the job's role, and the client entered into the game.</summary>
        public static void Connect(Job job)
        {
            Server = GameServer.FromFile(job.RoleFile);
            Global.mInterClient = new InterClient(Server);
            Global.mInterClient.EnterGame();
            Player.Step();
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = parent.transform;
            return obj;
        }

        /// <summary>
        /// A panel as its prefab would be: the script on an object, and every public field the
        /// script reads given its object (a child named after the field, with that component).
        /// Arrays get the length given in sizes, else none.
        /// </summary>
        public static T Panel<T>(string name, GameObject parent, Dictionary<string, int> sizes = null) where T : MonoBehaviour
        {
            GameObject obj = parent == null ? new GameObject(name) : Child(parent, name);
            T script = obj.AddComponent<T>();
            Fill(script, obj, sizes);
            return script;
        }

        public static void Fill(object script, GameObject obj, Dictionary<string, int> sizes = null)
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(script) != null && !(f.GetValue(script) is Array)) continue;
                if (f.FieldType.IsArray && IsSceneType(f.FieldType.GetElementType()))
                {
                    int n = sizes != null && sizes.ContainsKey(f.Name) ? sizes[f.Name] : 0;
                    Array array = Array.CreateInstance(f.FieldType.GetElementType(), n);
                    for (int i = 0; i < n; i++) array.SetValue(Make(obj, f.Name + i, f.FieldType.GetElementType()), i);
                    f.SetValue(script, array);
                }
                else if (IsSceneType(f.FieldType))
                {
                    f.SetValue(script, Make(obj, f.Name, f.FieldType));
                }
            }
        }

        static bool IsSceneType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static object Make(GameObject parent, string name, Type type)
        {
            GameObject child = Child(parent, name);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            if (type == typeof(Component)) return child.AddComponent<UISprite>();
            return child.AddComponent(type);
        }

        /// <summary>The object at a path of names below root ("A/B").</summary>
        public static GameObject Find(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                t = FindDeep(t, part);
                if (t == null) return null;
            }
            return t.gameObject;
        }

        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform c in t)
            {
                if (c.name == name) return c;
            }
            foreach (Transform c in t)
            {
                Transform found = FindDeep(c, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// A tap as NGUI's UIButtonMessage sends it: NAME[=ARG] goes to root; PATH/NAME[=ARG] to
        /// the object at PATH. A number ARG is passed as an int.
        /// </summary>
        public static void Tap(GameObject root, string tap, Job job)
        {
            string arg = null;
            int eq = tap.IndexOf('=');
            if (eq >= 0) { arg = tap.Substring(eq + 1); tap = tap.Substring(0, eq); }
            GameObject target = root;
            int slash = tap.LastIndexOf('/');
            if (slash >= 0)
            {
                target = Find(root, tap.Substring(0, slash));
                tap = tap.Substring(slash + 1);
                if (target == null) { job.Print("tap " + tap + ": no object"); return; }
            }
            job.Print("> tap " + (slash >= 0 ? target.name + "/" : "") + tap + (arg != null ? "=" + arg : ""));
            int n;
            if (arg == null) target.SendMessage(tap, target);
            else if (int.TryParse(arg, out n)) target.SendMessage(tap, n);
            else target.SendMessage(tap, arg);
        }

        /// <summary>
        /// Performs the job's taps in order (special may perform a tap itself and return true), each
        /// followed by frames, the alerts, what reached the server and what after prints.
        /// </summary>
        public static void Taps(GameObject root, Job job, int frames = 5, Func<string, bool> special = null, Action after = null)
        {
            foreach (string tap in job.Taps)
            {
                if (special == null || !special(tap)) Tap(root, tap, job);
                Player.Run(frames);
                PrintAlerts(job);
                PrintRequests(job);
                if (after != null) after();
            }
        }

        public static void PrintAlerts(Job job)
        {
            if (UI != null && UI.AlertPanel.activeSelf)
            {
                job.Print("Alert: " + UI.AlertLabel.text);
                UI.AlertPanel.SetActive(false);
            }
        }

        public static void PrintRequests(Job job)
        {
            if (Server == null) return;
            foreach (string r in Server.Requests) job.Print("server got: " + r);
            Server.Requests.Clear();
        }

        /// <summary>What a panel shows: each active object with its label, sprite, texture, position.</summary>
        public static void Dump(GameObject root, Job job, bool positions = false)
        {
            StringBuilder sb = new StringBuilder();
            Dump(root.transform, "", sb, positions);
            job.Out.Write(sb.ToString());
        }

        static void Dump(Transform t, string indent, StringBuilder sb, bool positions)
        {
            sb.Append(indent).Append(t.name);
            if (!t.gameObject.activeSelf) sb.Append(" (hidden)");
            UILabel label = t.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" label=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UISprite sprite = t.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=").Append(sprite.spriteName);
            UITexture tex = t.GetComponent<UITexture>();
            if (tex != null && tex.mainTexture != null) sb.Append(" texture=").Append(tex.mainTexture.width).Append('x').Append(tex.mainTexture.height);
            if (positions)
            {
                Vector3 p = t.localPosition, s = t.localScale;
                sb.Append(" pos=(").Append(p.x).Append(',').Append(p.y).Append(',').Append(p.z).Append(")");
                sb.Append(" scale=(").Append(s.x).Append(',').Append(s.y).Append(',').Append(s.z).Append(")");
            }
            sb.Append('\n');
            if (!t.gameObject.activeSelf) return;
            foreach (Transform c in t) Dump(c, indent + "  ", sb, positions);
        }

        /// <summary>
        /// Prints each message that reaches uiToui and IsBackToLogin on the UI root, named where it
        /// has a name; with mTimed, as the map jobs show them: game time, param and direction.
        /// </summary>
        public class UiLog : MonoBehaviour
        {
            public Job mJob;
            public bool mTimed;
            public List<int> mGot = new List<int>();

            void uiToui(Msgparam msg)
            {
                mGot.Add(msg.msgType);
                string name = Enum.IsDefined(typeof(UI_Msg_Type), msg.msgType) ? ((UI_Msg_Type)msg.msgType).ToString() : msg.msgType.ToString();
                foreach (FieldInfo f in typeof(MessageTypes).GetFields().Concat(typeof(ItemMsgTypes).GetFields()))
                    if ((int)f.GetValue(null) == msg.msgType) name = f.Name;
                if (mTimed)
                {
                    mJob.Print(string.Format("t={0:0.00} ui: {1} {2}{3}", Time.time, name, msg.param, msg.msgDirection != 0 ? " direction " + msg.msgDirection : ""));
                    return;
                }
                string text = msg.param == null ? "" : ": " + msg.param;
                Dictionary<string, string> pairs = msg.param as Dictionary<string, string>;
                if (pairs != null) text = " uid=" + pairs["uid"];
                Dictionary<object, object> d = msg.param as Dictionary<object, object>;
                if (d != null) text = ": " + string.Join(" ", d.Select(p => p.Key + "=" + p.Value));
                mJob.Print("ui got: " + name + text);
            }

            void IsBackToLogin(bool valid)
            {
                mJob.Print("ui got: IsBackToLogin(" + valid + ")");
            }
        }
    }
}
