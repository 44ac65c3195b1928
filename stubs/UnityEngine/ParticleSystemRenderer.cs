// Stand-in for the engine's UnityEngine.ParticleSystemRenderer: the Renderer that draws a particle system's particles.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }
}
