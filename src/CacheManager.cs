using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spare instances kept for reuse, by kind and name: GetCache hands one out (and no longer holds
/// it), null when none is kept.
/// </summary>
public class CacheManager
{
    private static CacheManager m_Instance;
    private Dictionary<string, List<Object>> m_Caches = new Dictionary<string, List<Object>>();

    public static CacheManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CacheManager();
            }
            return m_Instance;
        }
    }

    public void AddCache(CacheType type, string name, Object obj)
    {
        string key = type + "/" + name;
        if (!m_Caches.ContainsKey(key))
        {
            m_Caches[key] = new List<Object>();
        }
        m_Caches[key].Add(obj);
    }

    public Object GetCache(CacheType type, string name)
    {
        List<Object> list;
        if (!m_Caches.TryGetValue(type + "/" + name, out list))
        {
            return null;
        }
        // Instances destroyed while cached are dropped.
        list.RemoveAll(o => o == null);
        if (list.Count == 0)
        {
            return null;
        }
        Object obj = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return obj;
    }
}
