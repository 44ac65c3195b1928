// Stands in for the Unity engine's GameObject: a named node of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds a node's components with the Transform added first. Objects made while an asset is
    /// being built stay out of the scene list and never count as active. SetActive and AddComponent
    /// hand off to EngineLoop, which sends Awake, OnEnable and OnDisable.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;      // a loaded prefab template: outside the scene, never runs
        internal bool m_DontDestroy;
        Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = EngineLoop.s_BuildingAsset;
            if (!m_IsAsset) EngineLoop.s_Objects.Add(this);
            m_Transform = (Transform)AddComponentRaw(typeof(Transform));
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.ActiveChanged(this, was);
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(state);
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c;
            GameObject prev = Component.s_Pending;
            Component.s_Pending = this;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_Pending = prev; }
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: not a component type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return transform;
            // Only the first type of each RequireComponent is added here, whereas Unity adds every
            // type the attribute lists.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AddComponentRaw(componentType);
            if (activeInHierarchy && c is MonoBehaviour mb) EngineLoop.Activate(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(EngineLoop.FindComponentType(className)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(transform, type, includeInactive, list);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.gameObject.m_ActiveSelf) return;
            foreach (Component c in t.gameObject.m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
            foreach (Transform child in t.m_Children.ToArray()) Collect(child, type, includeInactive, list);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        // Finds an active object by name, or by a path "a/b/c" whose first part names any active object.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineLoop.s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
