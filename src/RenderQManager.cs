using UnityEngine;

/// <summary>
/// Puts every renderer of a model at m_RenderQ (0 keeps the materials' own queues): set at start
/// and again whenever m_RenderQ changes, also reaching spine renderers.
/// </summary>
public class RenderQManager : MonoBehaviour
{
    public int m_RenderQ;
    private int m_Applied;

    void LateUpdate()
    {
        if (m_RenderQ == m_Applied || m_RenderQ <= 0)
        {
            return;
        }
        m_Applied = m_RenderQ;
        foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in render.materials)
            {
                material.renderQueue = m_RenderQ;
            }
        }
        foreach (Spine.Unity.SkeletonRenderer spine in GetComponentsInChildren<Spine.Unity.SkeletonRenderer>(true))
        {
            spine.RenderQ = m_RenderQ;
        }
    }
}
