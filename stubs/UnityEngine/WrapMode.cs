// Stand-in for the engine's UnityEngine.WrapMode: what an animation does past its end.
namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
