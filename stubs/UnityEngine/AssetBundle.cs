// Stands in for the Unity engine's AssetBundle: here a folder <name>.assetbundle/ whose files are its assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string m_Folder;
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileNameWithoutExtension(folder.TrimEnd('/', '\\'));
        }

        // null when there is no such bundle folder.
        public static AssetBundle CreateFromFile(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? new AssetBundle(path) : null;
        }

        List<string> Files(Type type)
        {
            var list = new List<string>();
            if (m_Destroyed) { Debug.LogError("AssetBundle " + name + " was unloaded"); return list; }
            foreach (string f in Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories))
                if (AssetLoader.Fits(f, type)) list.Add(f);
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        // An asset by its file name, or its path inside the bundle, without extension.
        string FindFile(string assetName, Type type)
        {
            string wanted = assetName.Replace('\\', '/');
            foreach (string f in Files(type))
            {
                string rel = Path.GetRelativePath(m_Folder, f).Replace('\\', '/');
                string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (string.Equals(Path.GetFileNameWithoutExtension(f), wanted, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(noExt, wanted, StringComparison.OrdinalIgnoreCase)) return f;
            }
            return null;
        }

        public Object Load(string name) { return Load(name, null); }
        public Object Load(string name, Type type)
        {
            string f = FindFile(name, type);
            return f == null ? null : AssetLoader.Get(m_Cache, f, type);
        }
        public Object[] LoadAll(Type type)
        {
            var list = new List<Object>();
            foreach (string f in Files(type))
            {
                Object o = AssetLoader.Get(m_Cache, f, type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        // The only asset, else the one named like the bundle, else the first by name.
        public Object mainAsset
        {
            get
            {
                List<string> files = Files(null);
                if (files.Count == 0) return null;
                string f = files.Find(x => string.Equals(Path.GetFileNameWithoutExtension(x), name, StringComparison.OrdinalIgnoreCase)) ?? files[0];
                return AssetLoader.Get(m_Cache, f, null);
            }
        }

        // The bundle is gone afterwards; with unloadAllLoadedObjects its loaded assets are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Cache.Values) o.m_Destroyed = true;
            m_Cache.Clear();
            m_Destroyed = true;
        }
    }
}
