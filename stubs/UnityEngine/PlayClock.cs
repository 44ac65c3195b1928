// Part of the engine stand-in (no engine counterpart): the playback clock of audio, animations and particles, run on Time.time.
// A struct, so a component copied by Instantiate gets its own clock.
namespace UnityEngine
{
    internal struct PlayClock
    {
        float m_Base, m_Since;
        bool m_Running;

        public bool running => m_Running;
        public float time
        {
            get => m_Running ? m_Base + (Time.time - m_Since) : m_Base;
            set { m_Base = value; m_Since = Time.time; }
        }

        public void Run() { if (!m_Running) { m_Since = Time.time; m_Running = true; } }
        public void Hold() { if (m_Running) { m_Base = time; m_Running = false; } }
        public void Restart(float at) { m_Base = at; m_Since = Time.time; m_Running = true; }
        public void Reset() { m_Base = 0f; m_Running = false; }
    }
}
