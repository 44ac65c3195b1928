// Stands in for the Unity engine's YieldInstruction: what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
        // Checked in each frame's coroutine pass; the coroutine resumes once this is false.
        internal virtual bool KeepWaiting(Coroutine waiter) { return false; }
    }
}
