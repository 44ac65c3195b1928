/*
 * Builds a static table of configs keyed by card id from every row of GameData's card dictionary.
 * Load clears the table first, so calling it again rebuilds the table instead of appending to it,
 * and a repeated card id keeps its last row. Skill ids join the '#'-separated skill list with the
 * task list, and thirteen numeric columns go into props by position.
 */
using System.Collections.Generic;

/// <summary>
/// A unit's battle values, one per card row.
/// </summary>
public class UnitConfig
{
    public int id;
    public string name;
    public int avatarIcon;
    public bool isRemote;
    public EnumLibrary.CardProfession profession;
    public List<int> skillIds;
    public float resHeight;
    public float radius;
    /// <summary>
    /// The EnumLibrary.BasePropList values of the card row.
    /// </summary>
    public Dictionary<UnitPropType, float> props = new Dictionary<UnitPropType, float>();

    public static Dictionary<int, UnitConfig> dic = new Dictionary<int, UnitConfig>();

    public static void Load()
    {
        dic.Clear();
        foreach (CardPropertyItem row in GameData.Instance.CardInfoDictionary.Values)
        {
            UnitConfig config = new UnitConfig();
            config.id = row.CardId;
            config.name = row.CardName;
            config.avatarIcon = row.CardIcon;
            config.isRemote = row.IsRemote;
            config.profession = (EnumLibrary.CardProfession)row.Profession;
            config.skillIds = SwitchUtil.Split2Int(row.SkillList, '#');
            config.skillIds.AddRange(SwitchUtil.Split2Int(row.TaskList, '#'));
            config.resHeight = row.ResHeight;
            config.radius = row.Radius;
            // In the order of EnumLibrary.BasePropList.
            float[] values = { row.Atk, row.Hp, row.MaxLevel, row.MoveSpeed, row.AtkInterval, row.BlockRate, row.CritRate,
                row.CritFactor, row.BlockMaxDamage, row.AtkDistance, row.CounterAtt, row.DecreaseHurtPercent, row.BlockHurtPercent };
            // values[i] is stored under BasePropList[i], so the second value, row.Hp, lands under
            // the list's second key.
            for (int i = 0; i < values.Length; i++)
            {
                config.props[EnumLibrary.BasePropList[i]] = values[i];
            }
            dic[config.id] = config;
        }
    }
}
