// Stands in for the Unity engine's asset import and serialization: builds assets from files by extension
// (.txt/.lua/.xml/.bytes/.csv a TextAsset, .prefab a GameObject template, .json an object of the requested
// type, images a Texture2D, sounds an AudioClip, .mat a blank Material) and copies serialized fields on Instantiate.
// Prefab JSON: { "name", "active"?, "tag"?, "layer"?, "components": [ { "type", "enabled"?, "fields": { } } ],
// "children": [ ... ] }; type "Transform" sets localPosition/localEulerAngles/localScale. A field of a
// Component/GameObject type takes a path inside the prefab ("" = root, "Bg/Sprite"); a field of another asset
// type takes a Resources path (or "Assets/..."); vectors/colours are [x,y,z(,w)] or {"x":..}; enums by name or number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Turns asset files into engine objects chosen by extension and keeps one loaded object per
    /// file (per file and requested type for .json) until it is destroyed. It builds prefab trees
    /// from JSON, setting object references only after the whole tree exists, and copies serialized
    /// fields for Instantiate.
    /// </summary>
    internal static class AssetLoader
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions
        {
            IncludeFields = true, PropertyNameCaseInsensitive = true, AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip, NumberHandling = JsonNumberHandling.AllowReadingFromString,
            Converters = { new JsonStringEnumConverter() }
        };

        static Type Kind(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".lua": case ".xml": case ".bytes": case ".csv": return typeof(TextAsset);
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".jpeg": case ".tga": return typeof(Texture2D);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                // A .mat file gives a new Material with none of the file's settings, unlike Unity,
                // which loads the material's shader and properties.
                case ".mat": return typeof(Material);
                case ".json": return typeof(Object);
                default: return null;
            }
        }

        internal static bool Fits(string file, Type type)
        {
            Type kind = Kind(file);
            if (kind == null) return false;
            if (type == null || kind == typeof(Object) || type.IsAssignableFrom(kind)) return true;
            return kind == typeof(GameObject) && typeof(Component).IsAssignableFrom(type);
        }

        // The file in dir named baseName (any case, any known extension) that can give the type.
        internal static string Find(string dir, string baseName, Type type)
        {
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
                if (string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase) && Fits(f, type)) return f;
            return null;
        }

        internal static Object Get(Dictionary<string, Object> cache, string file, Type type)
        {
            bool json = Kind(file) == typeof(Object);
            string key = json ? file + "|" + type : file;
            if (!cache.TryGetValue(key, out Object asset) || asset.m_Destroyed)
            {
                asset = LoadFile(file, json ? type : null);
                if (asset == null) return null;
                cache[key] = asset;
            }
            if (type != null && asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return asset;
        }

        static Object LoadFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Type kind = Kind(file);
            Object asset;
            if (kind == typeof(GameObject)) return LoadPrefab(file);
            if (kind == typeof(Texture2D))
            {
                // Only .png bytes are decoded; .jpg, .jpeg and .tga files come back as a blank 2x2
                // Texture2D, whereas Unity's importer reads each of these formats.
                var tex = new Texture2D(2, 2);
                if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) tex.LoadImage(File.ReadAllBytes(file));
                asset = tex;
            }
            else if (kind == typeof(AudioClip)) asset = LoadClip(file);
            else if (kind == typeof(Material)) asset = new Material();
            else if (kind == typeof(Object) && type != null && type != typeof(Object) && type != typeof(TextAsset))
                asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, s_Json);
            else asset = new TextAsset(name, File.ReadAllBytes(file));
            if (asset != null) asset.name = name;
            return asset;
        }

        static AudioClip LoadClip(string file)
        {
            var clip = new AudioClip();
            byte[] b = File.ReadAllBytes(file);
            // Length is read only from a WAV header, as the data chunk's size over the byte rate
            // (88200 bytes at 44100 bytes per second gives 2 s); .ogg and .mp3 clips keep length
            // 0, unlike Unity, which gives every imported clip its length.
            if (b.Length > 44 && b[0] == 'R' && b[8] == 'W')
            {
                int byteRate = BitConverter.ToInt32(b, 28);
                for (int p = 12; p + 8 <= b.Length; p += 8 + BitConverter.ToInt32(b, p + 4))
                    if (b[p] == 'd' && b[p + 1] == 'a' && b[p + 2] == 't' && b[p + 3] == 'a' && byteRate > 0)
                    { clip.length = BitConverter.ToInt32(b, p + 4) / (float)byteRate; break; }
            }
            return clip;
        }

        internal static GameObject LoadPrefab(string file)
        {
            var opts = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), opts))
            {
                var refs = new List<Action<GameObject>>();
                bool prev = EngineLoop.s_BuildingAsset;
                EngineLoop.s_BuildingAsset = true;
                GameObject root;
                try { root = Build(doc.RootElement, null, Path.GetFileNameWithoutExtension(file), refs); }
                finally { EngineLoop.s_BuildingAsset = prev; }
                foreach (Action<GameObject> r in refs) r(root);
                return root;
            }
        }

        static GameObject Build(JsonElement el, Transform parent, string defaultName, List<Action<GameObject>> refs)
        {
            var go = new GameObject(el.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName);
            if (el.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            if (el.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (el.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (el.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string tn = ce.GetProperty("type").GetString();
                    Type t = EngineLoop.FindComponentType(tn);
                    if (t == null) { Debug.LogError("Prefab " + defaultName + ": no component type " + tn); continue; }
                    Component c = t == typeof(Transform) ? go.transform : go.AddComponentRaw(t);
                    if (ce.TryGetProperty("enabled", out JsonElement en) && c is Behaviour b) b.m_Enabled = en.GetBoolean();
                    if (ce.TryGetProperty("fields", out JsonElement fs))
                        foreach (JsonProperty f in fs.EnumerateObject()) SetMember(c, f.Name, f.Value.Clone(), refs);
                }
            if (el.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray()) Build(ch, go.transform, "GameObject", refs);
            return go;
        }

        static void SetMember(object target, string name, JsonElement v, List<Action<GameObject>> refs)
        {
            FieldInfo f = null;
            PropertyInfo p = null;
            for (Type t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(name, Fields);
            for (Type t = target.GetType(); f == null && t != null && p == null; t = t.BaseType)
            {
                p = t.GetProperty(name, Fields);
                if (p != null && !p.CanWrite) p = null;
            }
            if (f == null && p == null) { Debug.LogWarning("Prefab: " + target.GetType().Name + " has no member " + name); return; }
            Type mt = f != null ? f.FieldType : p.PropertyType;
            Action<object> set = val =>
            {
                try { if (f != null) f.SetValue(target, val); else p.SetValue(target, val); }
                catch (Exception e) { Debug.LogWarning("Prefab: " + target.GetType().Name + "." + name + ": " + (e.InnerException ?? e).Message); }
            };
            if (typeof(Object).IsAssignableFrom(ElementType(mt))) refs.Add(root => set(Resolve(root, v, mt)));
            else
            {
                try { set(Convert(v, mt)); }
                catch (Exception e) { Debug.LogWarning("Prefab: " + target.GetType().Name + "." + name + ": " + e.Message); }
            }
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
        }

        static object Resolve(GameObject root, JsonElement v, Type t)
        {
            Type et = ElementType(t);
            if (et == t) return ResolveOne(root, v, t);
            var items = new List<object>();
            foreach (JsonElement e in v.EnumerateArray()) items.Add(ResolveOne(root, e, et));
            return MakeCollection(t, et, items);
        }

        static object MakeCollection(Type t, Type et, List<object> items)
        {
            if (t.IsArray)
            {
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        static object ResolveOne(GameObject root, JsonElement v, Type t)
        {
            if (v.ValueKind != JsonValueKind.String) return null;
            string s = v.GetString();
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
                return s.StartsWith("Assets/") ? Resources.LoadAssetAtPath(s, t) : Resources.Load(s, t);
            Transform tr = s == "" || s == "." || s == root.name ? root.transform : root.transform.Find(s);
            if (tr == null && s.StartsWith(root.name + "/")) tr = root.transform.Find(s.Substring(root.name.Length + 1));
            Object found = tr == null ? null : t == typeof(GameObject) ? tr.gameObject : (Object)tr.gameObject.GetComponent(t);
            if (found == null) Debug.LogWarning("Prefab " + root.name + ": no " + t.Name + " at '" + s + "'");
            return found;
        }

        static object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsPrimitive)
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
                return Quaternion.Euler(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
            if (t.IsValueType && (v.ValueKind == JsonValueKind.Array || v.ValueKind == JsonValueKind.Object))
            {
                object box = Activator.CreateInstance(t);
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                FieldInfo alpha = Array.Find(fs, x => x.Name == "a" && x.FieldType == typeof(float));
                alpha?.SetValue(box, 1f);
                if (v.ValueKind == JsonValueKind.Array)
                    for (int i = 0; i < fs.Length && i < v.GetArrayLength(); i++) fs[i].SetValue(box, Convert(v[i], fs[i].FieldType));
                else
                    foreach (JsonProperty jp in v.EnumerateObject())
                        Array.Find(fs, x => string.Equals(x.Name, jp.Name, StringComparison.OrdinalIgnoreCase))?.SetValue(box, Convert(jp.Value, Array.Find(fs, x => string.Equals(x.Name, jp.Name, StringComparison.OrdinalIgnoreCase)).FieldType));
                return box;
            }
            Type et = ElementType(t);
            if (et != t && v.ValueKind == JsonValueKind.Array)
            {
                var items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et));
                return MakeCollection(t, et, items);
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t, s_Json);
        }

        // Instantiate: serialized fields (public or [SerializeField]; every field of the engine's own types) are
        // copied; references into the copied tree point at the copies; delegates and unserializable values are left.
        internal static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (CloneValue(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
                }
            }
        }

        static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out Object m)) r = m; return true; }
            if (v is Delegate || depth > 7) return false;
            Type t = v.GetType();
            Type et = ElementType(t);
            if (et != t)
            {
                var items = new List<object>();
                foreach (object x in (IList)v) items.Add(CloneValue(x, map, depth + 1, out object cx) ? cx : null);
                r = MakeCollection(t, et, items);
                return true;
            }
            if (!t.IsSerializable || t.Assembly == typeof(object).Assembly) return false;
            r = t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, r, t, map, depth + 1);
            return true;
        }
    }
}
