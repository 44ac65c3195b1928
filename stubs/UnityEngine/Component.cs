// Stands in for the Unity engine's Component: a part attached to a GameObject.
using System;

namespace UnityEngine
{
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

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public Renderer renderer { get { return m_GameObject.renderer; } }
        public Camera camera { get { return m_GameObject.camera; } }
        public Animation animation { get { return m_GameObject.animation; } }
        public AudioSource audio { get { return m_GameObject.audio; } }
        public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }
    }
}
