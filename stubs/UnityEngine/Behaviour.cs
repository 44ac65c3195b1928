// Stands in for the Unity engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.m_Awoken && !m_Destroyed && gameObject.activeInHierarchy)
                    EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }
}
