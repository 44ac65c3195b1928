using UnityEngine;

/// <summary>
/// A particle effect shown in the UI: once placed it draws in front of the panel it sits under
/// (the panel's CurMaxRenderQ) and its particles play from the start.
/// </summary>
public class UIEffect : MonoBehaviour
{
    void Start()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        int renderQ = panel != null ? panel.CurMaxRenderQ : 0;
        foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
        {
            if (renderQ > 0)
            {
                render.material.renderQueue = renderQ;
            }
        }
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
        {
            ps.Clear(true);
            ps.Play(true);
        }
    }
}
