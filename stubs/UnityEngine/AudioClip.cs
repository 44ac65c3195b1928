// Stand-in for the engine's UnityEngine.AudioClip: a sound asset; the asset loader fills in its length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }

        public float length { get; internal set; }
    }
}
