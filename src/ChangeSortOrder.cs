using UnityEngine;
using Spine.Unity;

/// <summary>
/// Applies a fixed sorting order and render queue at Start. Later changes to the fields have no
/// effect.
/// </summary>
public class ChangeSortOrder : MonoBehaviour
{
    public int m_Order;

    public int m_RenderQ;

    private void Start()
    {
        this.renderer.sortingOrder = this.m_Order;
        // In Unity, Renderer.materials returns per-renderer instances, so the queue change does
        // not reach the shared material assets.
        Material[] materials = this.renderer.materials;
        foreach (Material material in materials)
        {
            material.renderQueue = this.m_RenderQ;
        }
        Renderer componentInChildren = base.transform.GetComponentInChildren<Renderer>();
        SkeletonRenderer componentInChildren2 = base.transform.GetComponentInChildren<SkeletonRenderer>();
        bool flag = componentInChildren == null || componentInChildren2 != null;
        if (flag)
        {
            componentInChildren2.RenderQ = this.m_RenderQ;
        }
    }

    private void Update()
    {
    }
}
