using System.Collections.Generic;

/// <summary>
/// The stage being fought (set by the screen that starts the battle) and its pass condition.
/// </summary>
public class NewMapStageModel
{
    /// <summary>
    /// Pass condition codes, as BattleConditionManager.AddCondition reads them.
    /// </summary>
    public static class StagePassCondType
    {
        public const int TIME_LIMIT = 1;
        public const int INSTANT_CMD_LIMIT = 7;
        public const int LAST_MONSTER_NOT_INSTANT_KILL = 8;
        public const int COMBO_CONT = 9;
        public const int OUR_HERO_DIE_CONT = 10;
    }

    private static NewMapStageModel m_Instance;

    public int FightMode;
    public int FightChpterId;
    public int FightStageId;

    public static NewMapStageModel GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new NewMapStageModel();
        }
        return m_Instance;
    }

    /// <summary>
    /// Reads the stage row's "cond#p1#p2…" text; null when no stage is set or it has no condition.
    /// </summary>
    public StagePassCondition GetStagePassCondition()
    {
        if (FightStageId == 0 || !GameData.Instance.StageDictionary.ContainsKey(FightStageId))
        {
            return null;
        }
        StageItem stage = GameData.Instance.StageDictionary[FightStageId] as StageItem;
        if (stage == null || string.IsNullOrEmpty(stage.PassCondition))
        {
            return null;
        }
        List<int> values = SwitchUtil.Split2Int(stage.PassCondition, '#');
        StagePassCondition condition = new StagePassCondition();
        condition.cond = values[0];
        condition.iParams = values.GetRange(1, values.Count - 1);
        return condition;
    }
}
