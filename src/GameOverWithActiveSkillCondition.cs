/// <summary>
/// On a win, looks up the unit whose uid is pas[0] and reads the LastAttackedSkill recorded for it
/// by BattleStatisticalManager. If iParams[0] is 1, the condition succeeds only when that skill has
/// the active skill type. Otherwise it succeeds only when no skill is recorded or the skill is of
/// another type. Any other case reports failure and returns false.
/// </summary>
public class GameOverWithActiveSkillCondition : BattleCondition
{
    private bool m_UseActiveSkillKill;

    public GameOverWithActiveSkillCondition()
        : base(BattleConditionType.GameOverWithActiveSkill)
    {

    }

    public override void Init(StagePassCondition condition, OnFailInCombat onFail)
    {
        base.Init(condition, onFail);
        if (condition.iParams[0] == 1)
        {
            m_UseActiveSkillKill = true;
        }
        else
        {
            m_UseActiveSkillKill = false;
        }
        BattleUIManager.Instance.RefreshBattleConditionProgress(null);
    }

    public override bool JudgeInWin(params object[] pas)
    {
        UnitPropData data = UnitManager.GetInstance().GetData((int)pas[0]);
        var skillConfig = BattleStatisticalManager.GetInstance().GetData(data.Uid).LastAttackedSkill;
        if (m_UseActiveSkillKill && skillConfig != null && skillConfig.type == EnumLibrary.SkillType.SKILL_ACTIVE)
        {
            BattleUIManager.Instance.RefreshBattleConditionResult(true);
            return true;
        }

        if (!m_UseActiveSkillKill)
        {
            if (skillConfig == null || skillConfig.type != EnumLibrary.SkillType.SKILL_ACTIVE)
            {
                BattleUIManager.Instance.RefreshBattleConditionResult(true);
                return true;
            }
        }

        BattleUIManager.Instance.RefreshBattleConditionResult(false);
        return false;
    }
}
