// Stands in for the Unity engine's Time: the clocks the frame loop advances (summed in double, read as float).
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        static double s_Time;
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * s_TimeScale;
            s_Time += deltaTime;
        }

        // Whether a moment set at some time has come (a hair of tolerance against float sums).
        internal static bool Reached(float due) { return time + 1e-4f >= due; }

        internal static void Reset()
        {
            s_Time = 0;
            deltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
