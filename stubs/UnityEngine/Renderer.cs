// Stand-in for the engine's UnityEngine.Renderer: draws its object with materials; `material(s)` hands out this renderer's own copies.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials;

        public int sortingOrder { get; set; }

        // A renderer without art gets a blank placeholder material.
        Material[] Materials => m_Materials != null && m_Materials.Length > 0 ? m_Materials : (m_Materials = new[] { new Material() });

        /// <summary>
        /// With no materials set, this stub hands back its placeholder material, where Unity's
        /// sharedMaterial gives null.
        /// </summary>
        public Material sharedMaterial
        {
            get => Materials[0];
            set { Material[] m = (Material[])Materials.Clone(); m[0] = value; m_Materials = m; }
        }

        public Material material
        {
            get => Instance(0);
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                Material[] m = new Material[Materials.Length];
                for (int i = 0; i < m.Length; i++) m[i] = Instance(i);
                return m;
            }
            set => m_Materials = (Material[])value.Clone();
        }

        Material Instance(int i)
        {
            Material m = Materials[i];
            if (m == null || m.m_InstanceOf == this) return m;
            Material copy = new Material(m) { name = m.name + " (Instance)", m_InstanceOf = this };
            Material[] list = (Material[])m_Materials.Clone();
            list[i] = copy;
            m_Materials = list;
            return copy;
        }
    }
}
