// Stand-in for the Spine runtime's Spine.Unity.SkeletonRenderer: draws a Spine skeleton; RenderQ is the render queue it
// puts on its renderer's materials.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        int m_RenderQ = -1;

        // -1 leaves the materials' own queue
        public int RenderQ
        {
            get => m_RenderQ;
            set { m_RenderQ = value; ApplyRenderQ(); }
        }

        protected virtual void Awake() => Reset();

        // rebuilds the skeleton: its materials get RenderQ again
        public virtual void Reset() => ApplyRenderQ();

        void ApplyRenderQ()
        {
            Renderer r = GetComponent<Renderer>();
            if (r != null && m_RenderQ >= 0)
                foreach (Material m in r.materials) m.renderQueue = m_RenderQ;
        }
    }
}
