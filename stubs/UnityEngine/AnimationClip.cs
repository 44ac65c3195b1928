// Stand-in for the engine's UnityEngine.AnimationClip: a named animation of a given length; the asset loader fills it in.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public AnimationClip() { }

        public float frameRate { get; set; } = 60f;
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
}
