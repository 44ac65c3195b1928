using UnityEngine;

/// <summary>
/// Spare instances kept for reuse, by kind and name. Nothing in this game hands one in (views and
/// effects are reused through PoolTool), so GetCache finds none and the callers load afresh.
/// </summary>
public class CacheManager
{
    private static CacheManager m_Instance;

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

    public Object GetCache(CacheType type, string name)
    {
        return null;
    }
}
