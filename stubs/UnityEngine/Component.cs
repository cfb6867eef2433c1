// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
            internal set { mGameObject = value; }
        }

        public Transform transform { get { return mGameObject.transform; } }
        public Renderer renderer { get { return mGameObject.renderer; } }
        public Collider collider { get { return mGameObject.collider; } }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }

        // Called when the component joins an object (AddComponent or Instantiate), before Awake.
        internal virtual void OnAdded() { }

        public T GetComponent<T>() where T : Component
        {
            return mGameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return mGameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                // Only relinks the child and leaves localPosition as it was, unlike Unity, where
                // setting parent keeps the world position by changing the local one.
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (mParent != null) mParent.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// Both overloads just add to the Euler angles (axis * angle for the second), unlike Unity,
        /// which composes the rotation as a quaternion.
        /// </summary>
        public void Rotate(Vector3 eulerAngles)
        {
            localEulerAngles = localEulerAngles + eulerAngles;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localEulerAngles = localEulerAngles + axis * angle;
        }

        public Transform FindChild(string name)
        {
            foreach (Transform t in children)
                if (!t.mDestroyed && t.gameObject.name == name) return t;
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
