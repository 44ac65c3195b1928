// Stands in for the Unity engine's Resources: assets read from Assets/Resources/<path>.<ext> (and, for
// LoadAssetAtPath, from a path under the project root such as "Assets/RawRes/x.prefab").
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string file = AssetLoader.Find(Path.GetDirectoryName(full), Path.GetFileName(full), systemTypeInstance);
            return file == null ? null : AssetLoader.Get(s_Cache, file, systemTypeInstance);
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string file = Path.Combine(Path.GetDirectoryName(Application.dataPath.TrimEnd('/', '\\')), assetPath);
            return File.Exists(file) && AssetLoader.Fits(file, type) ? AssetLoader.Get(s_Cache, file, type) : null;
        }
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }

        // Forgets the loaded assets; those still referenced stay usable, later loads read the files again.
        public static AsyncOperation UnloadUnusedAssets()
        {
            ClearCache();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ClearCache() { s_Cache.Clear(); }
    }
}
