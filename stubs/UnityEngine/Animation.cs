// Stand-in for the engine's UnityEngine.Animation (legacy): plays its clips by name on the stand-in's clock.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        sealed class State
        {
            public AnimationClip clip;
            public WrapMode wrapMode;
            public bool enabled;
            public PlayClock clock;
            public bool playing => enabled && clock.running && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || clock.time < clip.length);
        }

        // The default clip, played by Play().
        public AnimationClip clip;
        // The clips this component can play (its serialized list), each under its own name.
        public AnimationClip[] animations;

        WrapMode m_WrapMode;
        Dictionary<string, State> m_States;
        int m_StatesOwner;

        // Built on first use from the clips; a copy made by Instantiate builds its own.
        Dictionary<string, State> States
        {
            get
            {
                if (m_States != null && m_StatesOwner == GetInstanceID()) return m_States;
                m_States = new Dictionary<string, State>();
                m_StatesOwner = GetInstanceID();
                var all = new List<AnimationClip>(animations ?? new AnimationClip[0]) { clip };
                foreach (AnimationClip c in all)
                    if (c != null) m_States[c.name] = NewState(c);
                return m_States;
            }
        }

        State NewState(AnimationClip c) => new State { clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : m_WrapMode };

        // Setting it sets the wrap mode of every clip's state.
        public WrapMode wrapMode
        {
            get => m_WrapMode;
            set { m_WrapMode = value; foreach (State s in States.Values) s.wrapMode = value; }
        }

        public bool isPlaying
        {
            get { foreach (State s in States.Values) if (s.playing) return true; return false; }
        }

        public bool IsPlaying(string name) => States.TryGetValue(name, out State s) && s.playing;

        public AnimationClip GetClip(string name) => States.TryGetValue(name, out State s) ? s.clip : null;
        public void AddClip(AnimationClip clip, string newName) => States[newName] = NewState(clip);

        public bool Play()
        {
            if (clip == null) return false;
            if (!States.ContainsKey(clip.name)) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        // Stops the other clips and plays this one from its start; false when there is no clip of that name.
        public bool Play(string animation)
        {
            if (!States.TryGetValue(animation, out State state)) return false;
            Stop();
            state.enabled = true;
            state.clock.Restart(0f);
            return true;
        }

        public void Stop()
        {
            foreach (State s in States.Values) { s.enabled = false; s.clock.Reset(); }
        }
    }
}
