using UnityEngine;

/// <summary>
/// Keeps a card model animated: its default clip plays at start and again whenever nothing plays,
/// so it repeats while idle and comes back after each action played on the model's Animation.
/// </summary>
public class CardAnimationComponent : MonoBehaviour
{
    private Animation m_Animation;
    private AnimationClip m_DefaultClip;

    void Start()
    {
        m_Animation = GetComponentInChildren<Animation>();
        m_DefaultClip = m_Animation != null ? m_Animation.clip : null;
        PlayDefault();
    }

    void Update()
    {
        if (m_Animation != null && !m_Animation.isPlaying)
        {
            PlayDefault();
        }
    }

    private void PlayDefault()
    {
        if (m_DefaultClip == null)
        {
            return;
        }
        m_Animation.Play(m_DefaultClip.name);
    }
}
