// Stand-in for the engine's UnityEngine.SkinnedMeshRenderer: the Renderer that draws a skinned mesh.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer { }
}
