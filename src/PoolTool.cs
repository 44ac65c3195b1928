using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses views and effects by name: a despawned object is hidden and handed out again by the
/// next spawn of its name instead of being loaded and built anew.
/// </summary>
public class PoolTool
{
    public delegate void OnSpawned(Transform tran);

    private static Dictionary<string, Stack<Transform>> m_Pools = new Dictionary<string, Stack<Transform>>();
    private static Dictionary<Transform, string> m_Spawned = new Dictionary<Transform, string>();
    private static Dictionary<string, int> m_Capacity = new Dictionary<string, int>();

    /// <summary>
    /// A UI view from the uiPrefab bundle under the battle screen's pool container. At most
    /// maxIdle despawned views of this name are kept; more are destroyed.
    /// </summary>
    public static Transform SpawnUI(string name, int maxIdle)
    {
        m_Capacity[name] = maxIdle;
        Transform tran = TakeIdle(name);
        if (tran == null)
        {
            tran = GameTools.LoadUI(name, false).transform;
        }
        tran.parent = BattleUIManager.Instance.m_UiPoolContainer;
        tran.localScale = Vector3.one;
        return Use(name, tran);
    }

    public static void DespawnUI(Transform tran)
    {
        Despawn(tran);
    }

    /// <summary>
    /// An effect or spine by name and kind under parent; callback gets it once it is loaded.
    /// </summary>
    public static void Spawn(string name, Transform parent, ResType type, OnSpawned callback)
    {
        Transform idle = TakeIdle(name);
        if (idle != null)
        {
            Place(idle, parent);
            callback(Use(name, idle));
            return;
        }
        ResManager.OnBattleEffectLoaded loaded = (prefab) =>
        {
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = name;
            Place(go.transform, parent);
            callback(Use(name, go.transform));
        };
        if (type == ResType.BattleSpine)
        {
            ResManager.GetInstance().ReqBattleSpine(name, (prefab) => loaded(prefab));
        }
        else
        {
            ResManager.GetInstance().ReqBattleSpineEffect(name, loaded);
        }
    }

    /// <summary>
    /// Hides a spawned object and keeps it for reuse; an object not from the pool is only hidden.
    /// </summary>
    public static void Despawn(Transform tran)
    {
        if (tran == null)
        {
            return;
        }
        tran.gameObject.SetActive(false);
        string name;
        if (!m_Spawned.TryGetValue(tran, out name))
        {
            return;
        }
        m_Spawned.Remove(tran);
        Stack<Transform> pool = GetPool(name);
        int max;
        if (m_Capacity.TryGetValue(name, out max) && pool.Count >= max)
        {
            Object.Destroy(tran.gameObject);
            return;
        }
        pool.Push(tran);
    }

    private static Stack<Transform> GetPool(string name)
    {
        Stack<Transform> pool;
        if (!m_Pools.TryGetValue(name, out pool))
        {
            pool = new Stack<Transform>();
            m_Pools[name] = pool;
        }
        return pool;
    }

    /// <summary>
    /// Objects destroyed meanwhile (a scene change) are dropped.
    /// </summary>
    private static Transform TakeIdle(string name)
    {
        Stack<Transform> pool = GetPool(name);
        while (pool.Count > 0)
        {
            Transform tran = pool.Pop();
            if (tran != null)
            {
                return tran;
            }
        }
        return null;
    }

    private static void Place(Transform tran, Transform parent)
    {
        tran.parent = parent;
        tran.localPosition = Vector3.zero;
    }

    private static Transform Use(string name, Transform tran)
    {
        m_Spawned[tran] = name;
        tran.gameObject.SetActive(true);
        return tran;
    }
}
