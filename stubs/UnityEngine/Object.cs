// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null semantics, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o) || (o == null && mDestroyed);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return mName + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.mDestroyed) Player.pendingDestroy.Add(obj);
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return CloneTree(go, null);
            if (original is Component comp)
            {
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneTree(comp.gameObject, map);
                return map[comp];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.mDestroyed = false;
            copy.mName = original.mName + "(Clone)";
            return copy;
        }

        // Clones a GameObject tree: new components get the source's public fields (all fields of
        // stand-in types); references into the source tree are remapped to the clone's parts.
        private static GameObject CloneTree(GameObject root, Dictionary<Object, Object> map)
        {
            map ??= new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CopyObject(root, null, map, pairs);
            clone.name = root.name + "(Clone)";
            foreach (var p in pairs)
            {
                if (p.Key is Transform) continue;
                for (Type t = p.Key.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
                {
                    bool stub = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Outside the stub's own types only public fields are copied, unlike
                        // Unity, which also copies private fields marked SerializeField.
                        if (!stub && !f.IsPublic) continue;
                        // Reference values other than Objects, arrays and List<T> stay shared with
                        // the source, whereas Unity gives the clone its own copy of serializable
                        // class fields.
                        f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
                    }
                }
            }
            foreach (var p in pairs)
                p.Value.OnAdded();
            foreach (var p in pairs)
                if (p.Value is MonoBehaviour mb) Player.CallAwake(mb);
            return clone;
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        private static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, false);
            go.mActiveSelf = src.mActiveSelf;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy;
                if (c is Transform st)
                {
                    var tr = new Transform();
                    tr.localPosition = st.localPosition;
                    tr.localScale = st.localScale;
                    tr.localEulerAngles = st.localEulerAngles;
                    copy = tr;
                    go.mTransform = tr;
                }
                else
                {
                    copy = (Component)NewInstance(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                }
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) Player.behaviours.Add(mb);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            if (parent != null) go.mTransform.parent = parent;
            foreach (Transform child in src.transform.children.ToArray())
                CopyObject(child.gameObject, go.mTransform, map, pairs);
            return go;
        }

        private static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array arr)
            {
                var copy = (Array)arr.Clone();
                if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list)
                    copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                return copy;
            }
            return value;
        }
    }
}
