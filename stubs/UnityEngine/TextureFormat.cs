// Stand-in for the engine's UnityEngine.TextureFormat: pixel formats of a Texture2D.
namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
}
