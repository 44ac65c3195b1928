using System.Collections.Generic;

/// <summary>
/// A buff's values, one per buff row.
/// </summary>
public class BuffConfig
{
    public int id;
    /// <summary>
    /// EnumLibrary.BuffType value.
    /// </summary>
    public int type;
    public bool isDebuff;
    public float lastTime;
    public float interval;
    /// <summary>
    /// EnumLibrary.BuffStateType value; 0 for none.
    /// </summary>
    public int stateType;
    /// <summary>
    /// Operation id of the buff's own commands; 0 for none.
    /// </summary>
    public int excuteId;

    public static Dictionary<int, BuffConfig> dic = new Dictionary<int, BuffConfig>();

    public static void Load()
    {
        dic.Clear();
        foreach (BuffInfoItem row in GameData.Instance.BuffDictionary.Values)
        {
            BuffConfig config = new BuffConfig();
            config.id = row.BuffId;
            config.type = row.BuffType;
            config.isDebuff = row.IsDebuff;
            config.lastTime = row.LastTime;
            config.interval = row.Interval;
            config.stateType = row.StateType;
            config.excuteId = row.ExcuteId;
            dic[config.id] = config;
        }
    }
}
