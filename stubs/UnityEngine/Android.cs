// Stand-in for the Unity engine (UnityEngine): the Android bridge AndroidJavaObject/AndroidJavaClass, backed by C# objects the host registers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, object> classes = new Dictionary<string, object>();
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // Host-facing: the Java class's static members are the members of javaClass (a System.Type means its static members).
        public static void Register(string className, object javaClass) { classes[className] = javaClass; }

        internal object target;

        internal AndroidJavaObject(object target) { this.target = target; }

        internal static object Lookup(string className)
        {
            if (!classes.TryGetValue(className, out object c))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return c;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }
        /// <summary>
        /// Here Call and CallStatic both reach static and instance members alike, unlike Unity,
        /// where CallStatic invokes only static Java methods and Call only instance ones.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            Type type = target as Type ?? target.GetType();
            object inst = target is Type ? null : target;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(fieldName, All | BindingFlags.DeclaredOnly);
                if (f != null) return Convert<T>(f.GetValue(inst));
                PropertyInfo p = t.GetProperty(fieldName, All | BindingFlags.DeclaredOnly);
                if (p != null) return Convert<T>(p.GetValue(inst));
            }
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the Java object reference.
        /// </summary>
        public void Dispose() { }

        private object Invoke(string methodName, object[] args)
        {
            args ??= new object[0];
            Type type = target as Type ?? target.GetType();
            object inst = target is Type ? null : target;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // The first method with this name and argument count is called, whatever the
                    // argument types, unlike Java, which picks an overload by its full signature.
                    if (m.Name != methodName || ps.Length != args.Length) continue;
                    var converted = new object[args.Length];
                    for (int i = 0; i < args.Length; i++)
                        converted[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i])
                            ? args[i] : System.Convert.ChangeType(args[i], ps[i].ParameterType);
                    return GameObject.Invoke(m, m.IsStatic ? null : inst, converted);
                }
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }

        private static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value);
            if (value == null || value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Lookup(className)) { }
    }
}
