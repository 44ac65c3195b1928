// Stand-in for the engine's UnityEngine.ParticleSystem: emits for `duration` (or on and on when looping), its particles
// living `startLifetime`, on the stand-in's clock. Nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        PlayClock m_Clock;
        bool m_Playing;
        float m_ClearedAt = float.NegativeInfinity;

        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;

        // Playback position in seconds within the current cycle.
        public float time
        {
            get
            {
                float t = Mathf.Max(0f, m_Clock.time);
                return loop && duration > 0f ? t % duration : Mathf.Min(t, duration);
            }
            set => m_Clock.time = value;
        }

        // Emitting, or particles emitted up to the end of emission still living, unless cleared since.
        public bool isPlaying
        {
            get
            {
                float end = startDelay + duration;
                return m_Playing && (loop || m_Clock.time < end || (end > m_ClearedAt && m_Clock.time < end + startLifetime));
            }
        }

        ParticleSystem[] Children() => System.Array.FindAll(GetComponentsInChildren<ParticleSystem>(true), ps => ps != this);

        // Starts from the beginning; a system already playing goes on.
        public void Play(bool withChildren = true)
        {
            if (!isPlaying)
            {
                m_Playing = true;
                m_ClearedAt = float.NegativeInfinity;
                m_Clock.Restart(0f);
            }
            if (withChildren) foreach (ParticleSystem ps in Children()) ps.Play(false);
        }

        // Removes the particles alive now; emission goes on.
        public void Clear(bool withChildren = true)
        {
            m_ClearedAt = m_Clock.time;
            if (withChildren) foreach (ParticleSystem ps in Children()) ps.Clear(false);
        }
    }
}
