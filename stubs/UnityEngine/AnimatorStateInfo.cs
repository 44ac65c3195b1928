// Stand-in for the engine's UnityEngine.AnimatorStateInfo: how long the Animator's current state is and how far it has played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length, float normalizedTime) { this.length = length; this.normalizedTime = normalizedTime; }

        // The state's length in seconds.
        public float length { get; }
        // Played time over length: the integer part counts the loops done.
        public float normalizedTime { get; }
    }
}
