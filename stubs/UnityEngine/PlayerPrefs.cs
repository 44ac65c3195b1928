// Stands in for the Unity engine's PlayerPrefs: player settings kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void DeleteAll() { s_Values.Clear(); }
    }
}
