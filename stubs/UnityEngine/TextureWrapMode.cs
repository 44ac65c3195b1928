// Stand-in for the engine's UnityEngine.TextureWrapMode: texture coordinates past the edge repeat or clamp.
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0 }
}
