// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            Player.objects.Add(this);
            if (withTransform)
            {
                mTransform = new Transform();
                mTransform.gameObject = this;
                components.Add(mTransform);
            }
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parent)
                    if (!t.gameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            // Only coroutines are stopped here; Unity also calls OnDisable when an object goes
            // inactive and OnEnable when it comes back, which this SetActive does not do.
            if (wasActive && !value)
                foreach (MonoBehaviour mb in GetAll<MonoBehaviour>(false))
                    mb.StopAllCoroutines();
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Player.behaviours.Add(mb);
            c.OnAdded();
            if (c is MonoBehaviour b) Player.CallAwake(b);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t && !c.mDestroyed) return t;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetAll<T>(true).ToArray();
        }

        internal List<T> GetAll<T>(bool activeOnly) where T : Component
        {
            var result = new List<T>();
            Collect(this, activeOnly, result);
            return result;
        }

        private static void Collect<T>(GameObject go, bool activeOnly, List<T> result) where T : Component
        {
            if (activeOnly && !go.mActiveSelf) return;
            foreach (Component c in go.components)
                if (c is T t && !c.mDestroyed) result.Add(t);
            foreach (Transform child in go.mTransform.children)
                Collect(child.gameObject, activeOnly, result);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.objects)
                if (!go.mDestroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true);
        }

        public void BroadcastMessage(string methodName, object value)
        {
            foreach (Component c in GetAll<Component>(false))
                CallMethod(c, methodName, value, true);
        }

        internal void Send(string methodName, object value, bool hasValue)
        {
            foreach (Component c in components.ToArray())
                CallMethod(c, methodName, value, hasValue);
        }

        private static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new Dictionary<(Type, string), List<MethodInfo>>();

        internal static List<MethodInfo> FindMethods(Type type, string methodName)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, methodName), out var list)) return list;
                list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                            && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                methodCache[(type, methodName)] = list;
                return list;
            }
        }

        // Calls methodName on the component the way SendMessage does: the one-parameter overload when
        // the value fits it, else the parameterless one; no receiver is no error.
        internal static void CallMethod(Component c, string methodName, object value, bool hasValue)
        {
            if (c.mDestroyed) return;
            MethodInfo noArg = null, oneArg = null;
            foreach (MethodInfo m in FindMethods(c.GetType(), methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) noArg ??= m;
                else if (hasValue && oneArg == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    oneArg = m;
            }
            if (oneArg != null) Invoke(oneArg, c, new[] { value });
            else if (noArg != null) Invoke(noArg, c, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
