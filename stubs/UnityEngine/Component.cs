// Stands in for the Unity engine's Component: a part attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Takes its GameObject from the thread-static s_Pending that AddComponentRaw sets, and
    /// forwards name, tag and lookups to it.
    /// </summary>
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Pending;
        internal GameObject m_GameObject;

        public Component() { m_GameObject = s_Pending; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.transform; } }
        public override string name { get { return m_GameObject?.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Camera camera { get { return m_GameObject.camera; } }
    }
}
