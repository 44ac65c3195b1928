/*
 * Context-menu tool that writes order into the material's renderQueue.
 */
using UnityEngine;

public class EffectMaterialRenderQueue : MonoBehaviour {
    public Material mat;
    public int order;
    [ContextMenu("apply")]
    void apply()
    {
        mat.renderQueue = order;
    }
}
