// Stand-in for the engine's UnityEngine.AnimationInfo: a clip an Animator plays and its blend weight.
namespace UnityEngine
{
    public struct AnimationInfo
    {
        internal AnimationInfo(AnimationClip clip, float weight) { this.clip = clip; this.weight = weight; }

        public AnimationClip clip { get; }
        public float weight { get; }
    }
}
