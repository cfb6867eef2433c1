// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;
        internal bool mAwoken;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartByName(methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartByName(methodName, value, true);
        }

        private Coroutine StartByName(string methodName, object value, bool hasValue)
        {
            MethodInfo method = null;
            foreach (MethodInfo m in GameObject.FindMethods(GetType(), methodName))
            {
                if (m.GetParameters().Length == (hasValue ? 1 : 0)) { method = m; break; }
                method ??= m;
            }
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            var routine = GameObject.Invoke(method, this, args) as IEnumerator;
            return routine == null ? null : StartRoutine(routine, methodName);
        }

        internal Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Player.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Player.coroutines)
                if (ReferenceEquals(co.owner, this) && co.methodName == methodName) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Player.coroutines)
                if (ReferenceEquals(co.owner, this)) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            // The delay ignores Time.timeScale here; Unity counts it in scaled time.
            Player.invokes.Add(new Player.PendingInvoke { owner = this, methodName = methodName, due = Player.now + time });
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        private readonly IEnumerator routine;
        internal bool done;
        private int lastFrame;
        private double resumeAt;
        private object waitingFor;
        private Coroutine child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal void Stop()
        {
            done = true;
            child?.Stop();
        }

        internal bool Ready
        {
            get
            {
                if (done || Player.Frame <= lastFrame) return false;
                if (Player.now + 1e-6 < resumeAt) return false;
                if (waitingFor is WWW www) return www.isDone;
                if (waitingFor is Coroutine co) return co.done;
                return true;
            }
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Advance()
        {
            lastFrame = Player.Frame;
            waitingFor = null;
            child = null;
            resumeAt = 0;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                done = true;
                Player.ReportError(e);
                return;
            }
            if (!more)
            {
                done = true;
                return;
            }
            object current = routine.Current;
            // Waits here count unscaled game time, ignoring Time.timeScale; Unity's WaitForSeconds
            // uses scaled time.
            if (current is WaitForSeconds w) resumeAt = Player.now + w.seconds;
            else if (current is IEnumerator nested)
            {
                child = owner.StartRoutine(nested, null);
                waitingFor = child;
            }
            else waitingFor = current;
        }
    }
}
