// Stands in for the Unity engine's Application: platform, data paths and level loading (levels are named here;
// the host builds their objects from EngineLoop.LevelLoaded).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static string dataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static string loadedLevelName { get; internal set; } = "";
        // Set by Quit, for the host to see that the game asked to close.
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name, false, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.LoadLevel(name, false, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.LoadLevel(name, true, true); }

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            loadedLevelName = "";
            quitRequested = false;
        }
    }
}
