// Stand-in for the engine's UnityEngine.Texture: the base of images, with size and sampling settings.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public virtual int height => m_Height;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }
}
