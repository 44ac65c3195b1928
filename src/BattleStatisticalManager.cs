/*
 * Holds per-unit battle records keyed by uid in a lazily created singleton; Destroy empties them
 * and drops the instance.
 */
using System.Collections.Generic;

/// <summary>
/// The battle's records per unit uid; the result screen receives this object.
/// </summary>
public class BattleStatisticalManager
{
    private static BattleStatisticalManager m_Instance;
    private Dictionary<int, StatistilcalComp> m_Datas = new Dictionary<int, StatistilcalComp>();

    public static BattleStatisticalManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new BattleStatisticalManager();
        }
        return m_Instance;
    }

    public void Register(int uid, StatistilcalComp data)
    {
        // Registering a uid again replaces its earlier record.
        m_Datas[uid] = data;
    }

    public StatistilcalComp GetData(int uid)
    {
        StatistilcalComp data;
        // Returns null for an unknown uid.
        m_Datas.TryGetValue(uid, out data);
        return data;
    }

    public void Destroy()
    {
        m_Datas.Clear();
        m_Instance = null;
    }
}
