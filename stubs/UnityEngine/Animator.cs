// Stand-in for the engine's UnityEngine.Animator: a state machine whose states are its clips (the first is the default state), played on the stand-in's clock.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The controller's states, each named after its clip.
        public AnimationClip[] clips;

        PlayClock m_Clock;
        int m_State;
        bool m_Started;

        AnimationClip Current => clips != null && m_State < clips.Length ? clips[m_State] : null;

        // the default state starts when the animator is first used
        void Begin()
        {
            if (m_Started) return;
            m_Started = true;
            m_Clock.Restart(0f);
        }

        public static int StringToHash(string name)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(name ?? "");
            return (int)(Texture2D.Crc32(b, 0xFFFFFFFFu) ^ 0xFFFFFFFFu);
        }

        // Plays the state of that hash from normalizedTime (a new state from its start); a hash naming no state restarts the current one.
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Begin();
            int found = -1;
            for (int i = 0; clips != null && i < clips.Length; i++)
                if (clips[i] != null && StringToHash(clips[i].name) == stateNameHash) found = i;
            float len = found >= 0 ? clips[found].length : Current != null ? Current.length : 0f;
            if (found >= 0 && found == m_State && float.IsNegativeInfinity(normalizedTime)) return;
            if (found >= 0) m_State = found;
            m_Clock.Restart(float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * len);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Begin();
            AnimationClip c = Current;
            float len = c != null ? c.length : 0f;
            return new AnimatorStateInfo(len, len > 0f ? m_Clock.time / len : 0f);
        }

        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            Begin();
            AnimationClip c = Current;
            return c != null ? new[] { new AnimationInfo(c, 1f) } : new AnimationInfo[0];
        }
    }
}
