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

        public bool isPlaying => m_Playing && m_Clock.running && (loop || m_Clock.time <= clip.length);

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
