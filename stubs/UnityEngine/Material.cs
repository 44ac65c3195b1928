// Stand-in for the engine's UnityEngine.Material: a shader with named colour, float and texture properties and a render queue.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores properties in a name-keyed dictionary, with texture offset and scale under suffixed
    /// keys. A copy sharing the table gets its own on first property access, detected by an
    /// instance ID mismatch.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        int m_PropsOwner;
        int m_RenderQueue = -1;
        internal Renderer m_InstanceOf;

        public Material() : this(Shader.Find("Diffuse")) { }
        public Material(Shader shader) { this.shader = shader; m_PropsOwner = GetInstanceID(); name = shader?.name ?? ""; }
        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
        }

        // A copy made by Instantiate shares the table at first; it takes its own on first use.
        Dictionary<string, object> Props
        {
            get
            {
                if (m_PropsOwner != GetInstanceID()) { m_Props = new Dictionary<string, object>(m_Props); m_PropsOwner = GetInstanceID(); }
                return m_Props;
            }
        }

        public Shader shader { get; set; }

        // Unset (-1), the shader's queue.
        public int renderQueue
        {
            get => m_RenderQueue >= 0 ? m_RenderQueue : shader?.renderQueue ?? 2000;
            set => m_RenderQueue = value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        T Get<T>(string key, T fallback) => Props.TryGetValue(key, out object v) && v is T t ? t : fallback;

        public void SetColor(string propertyName, Color value) => Props[propertyName] = value;
        public Color GetColor(string propertyName) => Get(propertyName, Color.white);
        public void SetTextureOffset(string propertyName, Vector2 offset) => Props[propertyName + "_ST.offset"] = offset;
        public Vector2 GetTextureOffset(string propertyName) => Get(propertyName + "_ST.offset", Vector2.zero);
        public void SetTextureScale(string propertyName, Vector2 scale) => Props[propertyName + "_ST.scale"] = scale;
        public Vector2 GetTextureScale(string propertyName) => Get(propertyName + "_ST.scale", Vector2.one);
    }
}
