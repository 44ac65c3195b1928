// Stands in for the Unity engine's AsyncOperation: a level load finishing on a later frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Level;
        internal bool m_Additive;
        internal int m_DueFrame;
        bool m_Done;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : (allowSceneActivation ? 0f : 0.9f); } }
        public bool allowSceneActivation = true;

        internal void Complete() { m_Done = true; }
        internal override bool KeepWaiting(Coroutine waiter) { return !m_Done; }
    }
}
