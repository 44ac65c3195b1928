/*
 * Holds each target selector's settings in the static dic, keyed by the row's SelectorId. Load
 * clears it and refills it from GameData's selector rows, so a repeated id keeps the last row
 * read. Number columns become the target-type and priority enums by plain casts, so values outside
 * an enum pass through unchecked. TargetSelector.Select reads these settings: a maxDistance of 0
 * or less falls back to the owner's ATK_DISTANCE.
 */
using System.Collections.Generic;

/// <summary>
/// How a selector picks targets: its area kind, side, priorities, distances and area sizes.
/// </summary>
public class TargetSelectorConfig
{
    public int aOEType;
    public TargetType targetType;
    public StateSelectPriority statePriority;
    public ProfessionSelectPriority professionPriority;
    public NormalSelectPriority normalPriority;
    public float minDistance;
    public float maxDistance;
    public float aOEParam1;
    /// <summary>
    /// Most targets picked; 0 for no limit.
    /// </summary>
    public int targetNum;

    public static Dictionary<int, TargetSelectorConfig> dic = new Dictionary<int, TargetSelectorConfig>();

    public static void Load()
    {
        dic.Clear();
        foreach (TargetSelectorItem row in GameData.Instance.TargetSelectorDictionary.Values)
        {
            TargetSelectorConfig config = new TargetSelectorConfig();
            config.aOEType = row.AOEType;
            config.targetType = (TargetType)row.TargetType;
            config.statePriority = (StateSelectPriority)row.StatePriority;
            config.professionPriority = (ProfessionSelectPriority)row.ProfessionPriority;
            config.normalPriority = (NormalSelectPriority)row.NormalPriority;
            config.minDistance = row.MinDistance;
            config.maxDistance = row.MaxDistance;
            // In a circle pick, Select takes the units from 0 up to this distance of the main
            // target.
            config.aOEParam1 = row.AOEParam1;
            config.targetNum = row.TargetNum;
            dic[row.SelectorId] = config;
        }
    }
}
