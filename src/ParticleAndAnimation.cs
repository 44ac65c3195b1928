/*
 * Restarts every particle system and animation under this object, inactive children included, each
 * time it is enabled. PlayOnce and PlayLoop turn looping off or on for particle systems and legacy
 * Animation components before playing them. PlayOnce disables child Animators, while PlayLoop
 * enables and replays them. Separately, updatePars records each child particle system and
 * Animator, with a start delay, in mNodeAry.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour
{
    /// <summary>
    /// updatePars sets either par or Ani on each node it creates; delay comes from the particle's
    /// startDelay and is 0 for Animators.
    /// </summary>
    public class Node
    {
        public ParticleSystem par;
        public Animator Ani;
        public float delay;
    }

    public Node[] mNodeAry;
    void OnEnable()
    {
        PlayOnce();
    }

    public void updatePars()
    {
        ParticleSystem[] Particles = GetComponentsInChildren<ParticleSystem>(true);
        Animator[] Animators = GetComponentsInChildren<Animator>(true);
        int ParticleNum = Particles.Length;
        int AnimatorNum = Animators.Length;
        // The array is rebuilt only when the total count changes. Particles fill the first
        // ParticleNum slots and Animators come after them; for example, 3 particles and 2
        // Animators give length 5, with the Animators at 3 and 4.
        if (mNodeAry == null || mNodeAry.Length != ParticleNum + AnimatorNum)
        {
            mNodeAry = new Node[ParticleNum + AnimatorNum];
        }

        for (int i = 0; i < ParticleNum; ++i)
        {
            // A node is kept only if the same component is still at the same index, so its stored
            // delay survives; any change in order replaces it with a fresh node.
            if (mNodeAry[i] != null && mNodeAry[i].par == Particles[i])
            {
                continue;//不处理
            }
            mNodeAry[i] = new Node();
            mNodeAry[i].par = Particles[i];
            mNodeAry[i].delay = Particles[i].startDelay;
        }

        for (int i = 0; i < AnimatorNum ; ++i)
        {
            if (mNodeAry[i + ParticleNum] != null && mNodeAry[i + ParticleNum].Ani == Animators[i])
            {
                continue;
            }
            mNodeAry[i + ParticleNum] = new Node();
            mNodeAry[i + ParticleNum].Ani = Animators[i];
            mNodeAry[i + ParticleNum].delay = 0;
        }
 
    }

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {
        ParticleSystem[] Particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem tempAni in Particles)
        {
            tempAni.loop = true;
            tempAni.Play();
        }

        Animation[] Animations = GetComponentsInChildren<Animation>(true);
        foreach (Animation tempAni in Animations)
        {
            tempAni.wrapMode = WrapMode.Loop;
            tempAni.Play();
        }

        Animator[] Animators = GetComponentsInChildren<Animator>(true);
        foreach (Animator tempAni in Animators)
        {
            AnimationInfo[] info = tempAni.GetCurrentAnimationClipState(0);
            tempAni.enabled = true;
            tempAni.Play(0);
        }
    }

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        ParticleSystem[] Particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem tempAni in Particles)
        {
            tempAni.loop = false;
            tempAni.Play();
        }

        Animation[] Animatons = GetComponentsInChildren<Animation>(true);
        foreach (Animation tempAni in Animatons)
        {
            tempAni.wrapMode = WrapMode.Once;
            tempAni.Play();
        }

        Animator[] Animators = GetComponentsInChildren<Animator>(true);
        foreach (Animator tempAni in Animators)
        {
            AnimatorStateInfo AniInfo = tempAni.GetCurrentAnimatorStateInfo(0);
            Debug.Log("AniInfo.length==" + AniInfo.length);
            // Animators are switched off rather than played, so they stop updating on their
            // current pose until PlayLoop turns them back on.
            tempAni.enabled = false;
        }
    }
}
