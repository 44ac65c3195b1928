/*
 * Turns MapStageItem rows into per-stage monster lists and builds level-1 enemy cards from them.
 * Load empties the static dic, then splits each row's Monsters text on '#' and stores the card ids
 * under the row's MapStageId. CreateEnemyList is then called on one stage's config. For each
 * monster id it copies the card row into a RoleCardInfo and attaches a CardSkillInfo for every
 * skill and task id, taking names and types from GameData's skill table. It also takes commands
 * from CommandLibrary. Load reads GameData.Instance.MapStageDictionary, so that table must be
 * filled first.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A stage's battle: its monsters. Loaded after every table, since its enemies
/// need the cards, skills and commands.
/// </summary>
public class MapStageConfig
{
    /// <summary>
    /// Card ids of the stage's monsters, in the order the Monsters text lists them.
    /// </summary>
    public List<int> monsterIds;

    /// <summary>
    /// Configs keyed by MapStageId; empty until Load runs.
    /// </summary>
    public static Dictionary<int, MapStageConfig> dic = new Dictionary<int, MapStageConfig>();

    public static void Load()
    {
        // Clearing first lets Load run again without keeping stages from an earlier pass.
        dic.Clear();
        foreach (MapStageItem row in GameData.Instance.MapStageDictionary.Values)
        {
            MapStageConfig config = new MapStageConfig();
            config.monsterIds = SwitchUtil.Split2Int(row.Monsters, '#');
            // A repeated MapStageId overwrites the earlier config instead of throwing, since the
            // indexer assigns.
            dic[row.MapStageId] = config;
        }
    }

    /// <summary>
    /// New role cards for the stage's monsters, in listed order, each with its skills and newly built commands at level 1.
    /// </summary>
    public ArrayList CreateEnemyList()
    {
        ArrayList list = new ArrayList();
        foreach (int cardId in monsterIds)
        {
            // A monster id missing from the card table ends the build with an exception here or at
            // the first field read.
            CardPropertyItem row = (CardPropertyItem)GameData.Instance.CardInfoDictionary[cardId];
            RoleCardInfo card = new RoleCardInfo();
            card.CardId = row.CardId;
            card.CardName = row.CardName;
            card.Avartor = row.CardIcon;
            card.HeadIcon = row.HeadIcon;
            card.ModelName = row.ResName;
            card.Type = (UnitType)row.UnitType;
            card.Profession = (EnumLibrary.CardProfession)row.Profession;
            card.SystemType = row.Nian;
            // Enemies start at level, quality and star 1 whatever the card row holds.
            card.CurLevel = 1;
            card.QualityLevel = 1;
            card.StarLevel = 1;
            List<int> skillIds = SwitchUtil.Split2Int(row.SkillList, '#');
            // SkillList ids come first and TaskList ids after, and CardSkillInfo keeps that order.
            skillIds.AddRange(SwitchUtil.Split2Int(row.TaskList, '#'));
            foreach (int skillId in skillIds)
            {
                // A skill id absent from SkillDictionary throws here and aborts the whole list.
                SkillInfoItem item = GameData.Instance.SkillDictionary[skillId];
                CardSkillInfo skill = new CardSkillInfo();
                skill.SkillId = skillId;
                skill.SkillName = item.SkillName;
                skill.SkillIcon = item.SkillIcon;
                skill.SkillLevel = 1;
                skill.SkillMaxLevel = 1;
                skill.SkillType = (EnumLibrary.SkillType)item.SkillType;
                skill.Commands = CommandLibrary.GetIntance().GetCommand(item.ExcuteId);
                skill.SkillOwner = card;
                // UpdateCommandLevel runs only after SkillLevel, Commands and SkillOwner are
                // filled in on the new skill.
                skill.UpdateCommandLevel();
                card.CardSkillInfo.Add(skill);
            }
            list.Add(card);
        }
        return list;
    }
}
