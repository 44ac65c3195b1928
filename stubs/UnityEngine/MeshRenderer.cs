// Stand-in for the engine's UnityEngine.MeshRenderer: the Renderer that draws a mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
