// Plain stand-in for the Unity engine's Object, not the engine itself: names, Unity's null
// semantics for destroyed objects, Destroy, Instantiate (hierarchy clone with serialized fields
// and inner references remapped) and FindObjectOfType over the running scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;

        public string name
        {
            get { return this is Component c && c.m_GameObject is not null ? c.m_GameObject.m_Name : m_Name; }
            set { if (this is Component c && c.m_GameObject is not null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) => o is null || o.m_Destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T Instantiate<T>(T original) where T : Object
            => (T)Engine.Instantiate(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)Engine.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => (T)Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Engine.Instantiate(original, null, false, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Engine.Instantiate(original, parent, false, position, rotation);

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, null, null);

        /// <summary>First component of type T (or GameObject) on an active scene object, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.FindAll(typeof(T))) return (T)o;
            return null;
        }
    }

    /// <summary>Marks a non-public field as serialized (copied by Instantiate, filled by Host.Build).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
