// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation: a SkeletonRenderer playing one named animation on the
// stand-in's clock.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        string m_AnimationName;
        PlayClock m_Clock;

        // another name plays that animation from its start
        public string AnimationName
        {
            get => m_AnimationName;
            set { if (value != m_AnimationName) { m_AnimationName = value; Restart(); } }
        }

        // seconds the animation has played
        public float time => m_Clock.time;

        void Restart() { if (string.IsNullOrEmpty(m_AnimationName)) m_Clock.Reset(); else m_Clock.Restart(0f); }

        // clears the animation state: the animation plays again from its start
        public override void Reset()
        {
            base.Reset();
            Restart();
        }
    }
}
