/*
 * An ordered list of step ids that forms one tutorial, kept in a static table keyed by group id.
 * Load rebuilds the table from GameData.Instance.StepGroupDictionary, splitting the step list on
 * '#'; a duplicate group id throws from Dictionary.Add.
 */
using UnityEngine;
using System.Collections.Generic;

public class StepGroupConfig
{
    public int id;
    public List<int> steps;

    public static Dictionary<int, StepGroupConfig> dic = new Dictionary<int, StepGroupConfig>();

    public static void Load()
    {
        dic.Clear();
        LuaDictionary ld = GameData.Instance.StepGroupDictionary;
        foreach (StepGroupInfoItem item in ld.Values)
        {
            StepGroupConfig config = new StepGroupConfig();
            config.id = item.Id;
            config.steps = SwitchUtil.Split2Int(item.Steps, '#');
            dic.Add(config.id, config);
        }
    }
}
