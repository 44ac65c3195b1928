// Stands in for the Unity engine's Screen: the display size, set by the host (1280x720 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
