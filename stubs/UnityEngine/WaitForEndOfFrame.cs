// Stands in for the Unity engine's WaitForEndOfFrame: resumes a coroutine after LateUpdate of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
