// Stands in for the Unity engine's Object: the base of everything the engine owns (scene objects and assets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceId = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        public int GetInstanceID() { return m_InstanceId; }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            // Two different destroyed objects compare equal here, because both count as null.
            // Unity compares their instance IDs instead, so it gives false for them.
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
        public override int GetHashCode() { return m_InstanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroyed at the end of the frame in which t seconds have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return EngineLoop.Clone(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                EngineLoop.Clone(c.gameObject, map);
                return map[c];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.m_Destroyed = false;
            copy.m_InstanceId = ++s_NextId;
            copy.name = original.name + "(Clone)";
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineLoop.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
    }
}
