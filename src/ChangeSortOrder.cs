/*
 * On start, sets this renderer's sorting order to m_Order and each of its materials' render queue
 * to m_RenderQ, then passes m_RenderQ to the SkeletonRenderer found on this object or its
 * children.
 */
using UnityEngine;
using Spine.Unity;

public class ChangeSortOrder : MonoBehaviour
{
    public int m_Order;

    public int m_RenderQ;

    private void Start()
    {
        this.renderer.sortingOrder = this.m_Order;
        foreach (Material material in this.renderer.materials)
        {
            material.renderQueue = this.m_RenderQ;
        }
        Renderer childRenderer = base.transform.GetComponentInChildren<Renderer>();
        SkeletonRenderer skeletonRenderer = base.transform.GetComponentInChildren<SkeletonRenderer>();
        if (childRenderer == null || skeletonRenderer != null)
        {
            skeletonRenderer.RenderQ = this.m_RenderQ;
        }
    }

    private void Update()
    {
    }
}
