// Stand-in for the engine's UnityEngine.Random: random numbers (int ranges exclusive, float ranges inclusive).
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// The lock lets any thread draw numbers. Unity's Random throws when it is called off the
        /// main thread.
        /// </summary>
        static readonly object s_Lock = new object();
        static readonly System.Random s_Rng = new System.Random();

        // 0..1, both ends included.
        public static float value { get { lock (s_Lock) return s_Rng.Next(0, 0x1000001) / (float)0x1000000; } }

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            lock (s_Lock)
                return min < max ? s_Rng.Next(min, max) : min > max ? max + 1 + s_Rng.Next(min - max) : min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
