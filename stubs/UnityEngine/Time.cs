// Stands in for the Unity engine's Time: the clocks the frame loop advances (summed in double, read as float).
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        static double s_Time, s_Unscaled;
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            s_Unscaled += dt;
            deltaTime = dt * s_TimeScale;
            s_Time += deltaTime;
        }

        // Whether a moment set at some time has come (a hair of tolerance against float sums).
        internal static bool Reached(float due) { return time + 1e-4f >= due; }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
