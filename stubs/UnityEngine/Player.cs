// Stand-in for the Unity engine (UnityEngine): the frame loop that the host drives (Player, not Unity API) and Time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        private sealed class Lifecycle
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, Lifecycle> lifecycles = new Dictionary<Type, Lifecycle>();

        // Game time in seconds (Frame × 1/50 s, the frame time, kept in double so timers are exact).
        internal static double now;

        public static int Frame { get; private set; }

        // Exceptions thrown by Awake/Start/Update/coroutines/Invoke: logged and kept here, as Unity logs and goes on.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.mDestroyed = true;
                foreach (Component c in go.components) c.mDestroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Errors.Clear();
            Frame = 0;
            now = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Clear();
            Resources.Clear();
            Input.Clear();
            Camera.cameras.Clear();
        }

        public static void Step()
        {
            Frame++;
            now = Frame / 50.0;
            var snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.mStarted && Runs(mb))
                {
                    mb.mStarted = true;
                    object r = Call(mb, Get(mb).Start);
                    if (r is System.Collections.IEnumerator routine) mb.StartRoutine(routine, "Start");
                }
            }
            // Unlike Unity, which runs FixedUpdate on its own fixed step before Update, sometimes
            // several times or not at all in a frame, this stub calls Update, then FixedUpdate
            // once, then LateUpdate.
            foreach (MonoBehaviour mb in snapshot)
                if (mb.mStarted && Runs(mb)) Call(mb, Get(mb).Update);
            foreach (MonoBehaviour mb in snapshot)
                if (mb.mStarted && Runs(mb)) Call(mb, Get(mb).FixedUpdate);
            foreach (MonoBehaviour mb in snapshot)
                if (mb.mStarted && Runs(mb)) Call(mb, Get(mb).LateUpdate);

            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.due > now + 1e-6) continue;
                invokes.Remove(inv);
                if (Object.IsNull(inv.owner)) continue;
                foreach (MethodInfo m in GameObject.FindMethods(inv.owner.GetType(), inv.methodName))
                    if (m.GetParameters().Length == 0) { Call(inv.owner, m); break; }
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner) || (co.owner.gameObject != null && !co.owner.gameObject.activeInHierarchy)) { co.Stop(); continue; }
                if (co.Ready) co.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            for (int i = 0; i < pendingDestroy.Count; i++)
                DestroyNow(pendingDestroy[i]);
            pendingDestroy.Clear();
            Input.Clear();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            Run((int)Math.Ceiling(seconds / Time.deltaTime - 1e-4));
        }

        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                Step();
            }
            return cond();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.mDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void CallAwake(MonoBehaviour mb)
        {
            if (mb.mAwoken) return;
            mb.mAwoken = true;
            Call(mb, Get(mb).Awake);
        }

        private static object Call(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return null;
            try
            {
                return GameObject.Invoke(m, mb, null);
            }
            catch (Exception e)
            {
                ReportError(e);
                return null;
            }
        }

        internal static void ReportError(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("error: " + e);
        }

        private static Lifecycle Get(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            lock (lifecycles)
            {
                if (!lifecycles.TryGetValue(type, out Lifecycle lc))
                {
                    lc = new Lifecycle
                    {
                        Awake = Find(type, "Awake"),
                        Start = Find(type, "Start"),
                        Update = Find(type, "Update"),
                        FixedUpdate = Find(type, "FixedUpdate"),
                        LateUpdate = Find(type, "LateUpdate"),
                    };
                    lifecycles[type] = lc;
                }
                return lc;
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            foreach (MethodInfo m in GameObject.FindMethods(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                MarkTree(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it with a
                // logged error.
                if (c is Transform) return;
                c.mDestroyed = true;
                c.gameObject?.components.Remove(c);
                if (c is MonoBehaviour mb) Forget(mb);
            }
            else obj.mDestroyed = true;
        }

        private static void MarkTree(GameObject go)
        {
            go.mDestroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.mDestroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                MarkTree(child.gameObject);
        }

        private static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb)) co.Stop();
        }
    }

    public static class Time
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>
        /// Always 0.02 here, whatever timeScale is, while Unity's deltaTime is the measured frame
        /// interval scaled by timeScale.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        /// <summary>
        /// Frame count over 50 with timeScale ignored, while Unity's time advances by the scaled
        /// frame time.
        /// </summary>
        public static float time { get { return (float)Player.now; } }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Scaled by realtimeScale, which has no counterpart in Unity's real-time clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)(clock.Elapsed.TotalSeconds * realtimeScale); } }

        // Host-facing: how fast the real-time clock runs against the wall clock (a speed hack).
        public static double realtimeScale = 1;
    }
}
