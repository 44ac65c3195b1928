// Stands in for the Unity engine's Transform: local position, rotation and scale under a parent, world values
// through the parent chain, and the children of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            for (Transform t = newParent; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = newParent;
            newParent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineLoop.ActiveChanged(gameObject, was);
        }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            // Multiplies scales per axis up the chain and ignores rotation, whereas Unity's
            // lossyScale comes from the world matrix, so the two differ under a rotated parent
            // with non-uniform scale.
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Finds a child by name or by a path "a/b" (inactive children included).
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (c.gameObject.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
    }
}
