/*
 * Holds each skill's table values in the static dic, keyed by id. Load clears it and refills it
 * from GameData's skill rows, so a repeated id keeps the last row read. Load must run before
 * SkillComp.Init, which looks up dic[id] for every skill id of a unit. A unit works on its own
 * Clone of an entry, so changes to its ext configs or base properties leave the shared entry
 * unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// A skill's battle values, one per skill row.
/// </summary>
public class SkillConfig
{
    public int id;
    public string name;
    public EnumLibrary.SkillType type;
    public int actionDataId;
    public float cdTimeLength;
    public float initCD;
    public EnumLibrary.SkillTriggerType triggerType;
    public string triggerConfig;
    /// <summary>
    /// Most firings; 0 for no limit.
    /// </summary>
    public int triggerCount;
    public int skillTargetSelector;
    public int cmdTargetSelector;
    /// <summary>
    /// When false, SkillComp.Fire has the skill find its targets at the moment it fires.
    /// </summary>
    public bool directivity;
    public bool findTargetWhenExcuteCmd;
    public bool breakSkillNoTarget;
    public Dictionary<string, string> extConfigs;
    /// <summary>
    /// Starts at 1 for every config; Load does not set it.
    /// </summary>
    public int SkillLevel = 1;

    /// <summary>
    /// Growable values by type; Load fills all three types.
    /// </summary>
    private Dictionary<SkillAndBuffPropType, float> m_BaseProperty = new Dictionary<SkillAndBuffPropType, float>();

    public static Dictionary<int, SkillConfig> dic = new Dictionary<int, SkillConfig>();

    /// <summary>
    /// 0 for a property never set.
    /// </summary>
    public float GetBaseProperty(SkillAndBuffPropType type)
    {
        float value;
        return m_BaseProperty.TryGetValue(type, out value) ? value : 0f;
    }

    public void SetBaseProperty(SkillAndBuffPropType type, float value)
    {
        m_BaseProperty[type] = value;
    }

    /// <summary>
    /// A copy for one unit, with its own ext and base property tables.
    /// </summary>
    public SkillConfig Clone()
    {
        SkillConfig config = (SkillConfig)MemberwiseClone();
        // MemberwiseClone shares reference fields, so both tables are copied here; a null
        // extConfigs would throw, but configs made by Load always have one, since
        // ExtConfigAnalysis always returns a dictionary.
        config.extConfigs = new Dictionary<string, string>(extConfigs);
        config.m_BaseProperty = new Dictionary<SkillAndBuffPropType, float>(m_BaseProperty);
        return config;
    }

    public static void Load()
    {
        dic.Clear();
        foreach (SkillInfoItem row in GameData.Instance.SkillDictionary.Values)
        {
            SkillConfig config = new SkillConfig();
            config.id = row.SkillId;
            config.name = row.SkillName;
            // Plain enum casts: a number outside the enum is stored unchecked.
            config.type = (EnumLibrary.SkillType)row.SkillType;
            config.actionDataId = row.ActionDataId;
            config.cdTimeLength = row.CdTime;
            config.initCD = row.InitCD;
            config.triggerType = (EnumLibrary.SkillTriggerType)row.TriggerType;
            config.triggerConfig = row.TriggerConfig;
            config.triggerCount = row.TriggerCount;
            config.skillTargetSelector = row.SkillTargetSelector;
            config.cmdTargetSelector = row.CmdTargetSelector;
            config.directivity = row.Directivity;
            config.findTargetWhenExcuteCmd = row.FindTargetWhenExcuteCmd;
            config.breakSkillNoTarget = row.BreakSkillNoTarget;
            config.extConfigs = SwitchUtil.ExtConfigAnalysis(row.ExtConfig);
            config.SetBaseProperty(SkillAndBuffPropType.SKILL_LAST_TIME, row.LastTime);
            config.SetBaseProperty(SkillAndBuffPropType.SKILL_TRIGGER_FREQUENCY, row.TriggerFrequency);
            config.SetBaseProperty(SkillAndBuffPropType.TRIGGER_SKILL_ID, row.TriggerSkillId);
            dic[config.id] = config;
        }
    }
}
