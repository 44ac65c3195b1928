// Stand-in for the engine's UnityEngine.AudioSource: plays a clip on the stand-in's clock (Time.time); it is playing until
// the clip's length has run out, or on and on when looping.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        PlayClock m_Clock;
        bool m_Playing;

        public AudioClip clip;
        public bool loop;

        // Playback position in seconds within the clip.
        public float time
        {
            get
            {
                float t = Mathf.Max(0f, m_Clock.time), len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : Mathf.Min(t, len);
            }
            set => m_Clock.time = value;
        }

        public bool isPlaying => m_Playing && m_Clock.running && (loop || m_Clock.time <= clip.length);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            m_Playing = clip != null;
            m_Clock.Restart(-delay);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Clock.Reset();
        }

        public void Pause() => m_Clock.Hold();
        public void UnPause() { if (m_Playing) m_Clock.Run(); }
    }
}
