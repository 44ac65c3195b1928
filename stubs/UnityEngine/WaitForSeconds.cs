// Stands in for the Unity engine's WaitForSeconds: resumes a coroutine after the given scaled time.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
        internal override bool KeepWaiting(Coroutine waiter) { return !Time.Reached(waiter.m_WaitStart + m_Seconds); }
    }
}
