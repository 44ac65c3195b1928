// Stands in for the Unity engine's player loop: the host entry that runs frames (life cycle messages,
// coroutines, Invoke, destroys, level loads) over the scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames in a fixed order: clock advance, repeated Start passes, Update, due Invokes,
    /// coroutines, LateUpdate, due level loads, end-of-frame coroutines, then due timed destroys.
    /// All state is static, so Reset separates independent runs. s_InFrame refuses nested frames
    /// and decides when loads and WaitForEndOfFrame take effect.
    /// </summary>
    public static class EngineLoop
    {
        internal sealed class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Due, Rate; }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static bool s_InFrame, s_InEndOfFrame;
        [ThreadStatic] internal static bool s_BuildingAsset;

        // Host hook: called with the level name after a LoadLevel* dropped the old objects.
        public static Action<string> LevelLoaded;

        public static void Setup(string assetsPath, string persistentPath)
        {
            Application.dataPath = assetsPath;
            Application.streamingAssetsPath = assetsPath + "/StreamingAssets";
            Application.persistentDataPath = persistentPath;
            System.IO.Directory.CreateDirectory(persistentPath);
        }

        // Wipes the engine: every object dropped without messages, pending work cleared, clocks and settings reset.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) MarkDestroyed(go);
            s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); s_Loads.Clear();
            s_InFrame = s_InEndOfFrame = false;
            LevelLoaded = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Screen.width = 1280; Screen.height = 720;
            Resources.ClearCache();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f) { for (int i = 0; i < count; i++) RunFrame(deltaTime); }
        /// <summary>
        /// Rounds up to whole frames; the tiny subtraction stops float error from turning an exact
        /// multiple, such as 1 second at 1/30, into one extra frame.
        /// </summary>
        public static void RunSeconds(float seconds, float deltaTime = 1f / 30f) { RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime); }

        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            if (s_InFrame) { Debug.LogError("EngineLoop.RunFrame called inside a frame"); return; }
            s_InFrame = true;
            try
            {
                Time.Advance(deltaTime);
                // A Start may add or enable behaviours that then need Start this frame too, so
                // passes repeat until none are pending, at most 100.
                for (int guard = 0; guard < 100 && RunStarts(); guard++) { }
                foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");
                RunInvokes();
                RunCoroutines(false);
                foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
                foreach (AsyncOperation op in s_Loads.ToArray())
                    if (op.m_DueFrame <= Time.frameCount && op.allowSceneActivation) { s_Loads.Remove(op); DoLoad(op); }
                s_InEndOfFrame = true;
                RunCoroutines(true);
                for (int i = 0; i < s_Destroys.Count; i++)
                {
                    if (!Time.Reached(s_Destroys[i].Value)) continue;
                    Object o = s_Destroys[i].Key;
                    s_Destroys.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            finally { s_InFrame = s_InEndOfFrame = false; }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) list.Add(mb);
            return list;
        }

        static bool RunStarts()
        {
            List<MonoBehaviour> pending = Behaviours().FindAll(mb => mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled);
            foreach (MonoBehaviour mb in pending)
            {
                if (mb.m_Started || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            return pending.Count > 0;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                // An overdue repeating entry catches up with one call per missed Rate, at most
                // 1000. Rate 0 reschedules just past now, so it fires once a frame, and a negative
                // Rate is removed before its single call.
                for (int n = 0; n < 1000 && s_Invokes.Contains(e) && Time.Reached(e.Due); n++)
                {
                    if (Object.IsNull(e.Owner)) { s_Invokes.Remove(e); break; }
                    if (e.Rate < 0f) s_Invokes.Remove(e);
                    else e.Due = e.Rate > 0f ? e.Due + e.Rate : Time.time + 0.001f;
                    if (FindMethod(e.Owner.GetType(), e.Method, 0) == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                        s_Invokes.Remove(e);
                    }
                    else Call(e.Owner, e.Method);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (Object.IsNull(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && match(c)) c.Stop();
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = type.FullName + ":" + name + ":" + paramCount;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
                // The search stops below MonoBehaviour, so methods declared there are not found;
                // misses are cached as null too.
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == paramCount) { found = m; break; }
                s_Methods[key] = found;
                return found;
            }
        }

        // Calls a message method if the behaviour has one; an exception is logged, as the engine does.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        // Awake (once) and OnEnable for a behaviour whose object has become active.
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Subtree(Transform t, bool throughInactive, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToArray())
                if (throughInactive || c.gameObject.m_ActiveSelf) Subtree(c, throughInactive, list);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            var list = new List<GameObject>();
            Subtree(go.transform, false, list);
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (now) Activate(mb);
                    else
                    {
                        if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable");
                        StopCoroutines(mb, x => true);
                    }
                }
        }

        internal static void ScheduleDestroy(Object obj, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                var list = new List<GameObject>();
                Subtree(go.transform, true, list);
                foreach (GameObject g in list)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed) Call(mb, "OnDisable");
                // Every OnDisable in the subtree runs before any OnDestroy; only then are the
                // nodes marked destroyed and removed from the scene list.
                foreach (GameObject g in list)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                foreach (GameObject g in list) MarkDestroyed(g);
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                    StopCoroutines(mb, x => true);
                    s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
                }
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
            }
            else o.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
                }
            }
        }

        // A synchronous load asked outside a frame happens at once; inside a frame, after LateUpdate of that
        // frame. An async load completes after LateUpdate of the next frame.
        internal static AsyncOperation LoadLevel(string name, bool additive, bool async)
        {
            var op = new AsyncOperation { m_Level = name, m_Additive = additive, m_DueFrame = Time.frameCount + (async ? 1 : 0) };
            if (!async && !s_InFrame) DoLoad(op);
            else s_Loads.Add(op);
            return op;
        }

        static void DoLoad(AsyncOperation op)
        {
            if (!op.m_Additive)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
                Application.loadedLevelName = op.m_Level;
            }
            op.Complete();
            LevelLoaded?.Invoke(op.m_Level);
        }

        // Deep copy of a GameObject tree into the scene; map receives original -> copy for every object and component.
        internal static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            bool prev = s_BuildingAsset;
            s_BuildingAsset = false;
            GameObject root;
            try { root = CloneNode(src, null, map); }
            finally { s_BuildingAsset = prev; }
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            // Fields are copied once the whole tree exists, so references into the source tree can
            // be remapped through map; Awake and OnEnable follow, only for active objects.
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (p.Key is Transform || !(p.Key is Component)) continue;
                if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
                AssetLoader.CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            }
            var list = new List<GameObject>();
            Subtree(root.transform, false, list);
            foreach (GameObject g in list)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && g.activeInHierarchy) Activate(mb);
            return root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (Component c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponentRaw(c.GetType());
            foreach (Transform child in st.m_Children.ToArray())
                if (!child.m_Destroyed) CloneNode(child.gameObject, t, map);
            return go;
        }

        static readonly object s_TypeLock = new object();
        static Dictionary<string, Type> s_Types;
        static int s_IndexedAssemblies;

        // A component type by its name or full name, across the loaded assemblies (and those they reference).
        internal static Type FindComponentType(string name)
        {
            lock (s_TypeLock)
            {
                // On a miss the first pass loads referenced assemblies, so a changed assembly
                // count reindexes on the second pass.
                for (int pass = 0; pass < 2; pass++)
                {
                    Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                    if (s_Types == null || asms.Length != s_IndexedAssemblies) Index(asms);
                    if (s_Types.TryGetValue(name, out Type t)) return t;
                    if (pass == 0)
                        foreach (Assembly a in asms)
                            foreach (AssemblyName r in a.GetReferencedAssemblies())
                                try { Assembly.Load(r); } catch (Exception) { }
                }
            }
            return null;
        }

        static void Index(Assembly[] asms)
        {
            s_Types = new Dictionary<string, Type>();
            s_IndexedAssemblies = asms.Length;
            foreach (Assembly a in asms)
            {
                string n = a.GetName().Name;
                // Framework and test assemblies are skipped; for duplicate names the first indexed
                // type wins.
                if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit")) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    s_Types.TryAdd(t.Name, t);
                    s_Types.TryAdd(t.FullName, t);
                }
            }
        }
    }
}
