/*
 * Tracks how many active skills the left side has released against a stage target, in one of two
 * modes chosen by iParams[0]. In max mode the target is a ceiling, and going over it reports
 * failure and fails the battle through the fail callback. In the other mode it is a floor,
 * reported complete once reached and checked again when the battle is won. Every change pushes the
 * pair [current, target] to the condition progress UI.
 */
using System.Collections.Generic;

public class ActiveSkillTriggerCountCondition : BattleCondition
{
    private bool m_IsMaxModel;
    private int m_TriggerCount;
    private int m_CurTriggerCount = 0;

    public ActiveSkillTriggerCountCondition()
        : base(BattleConditionType.ActiveSkillTriggerCount)
    {

    }

    public override void Init(StagePassCondition condition, OnFailInCombat onFail)
    {
        base.Init(condition, onFail);
        // Only the value 1 selects max mode; any other value selects the minimum mode.
        if (condition.iParams[0] == 1)
        {
            m_IsMaxModel = true;
        }
        else
        {
            m_IsMaxModel = false;
        }
        m_TriggerCount = condition.iParams[1];

        List<int> ints = new List<int>();
        ints.Add(m_CurTriggerCount);
        ints.Add(m_TriggerCount);
        BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
    }

    public override void JudgeInCombat(params object[] pas)
    {
        // pas[0] is the uid of the unit that released the skill; releases by units whose starting
        // side is not left are ignored.
        UnitPropData data = UnitManager.GetInstance().GetData((int)pas[0]);
        if (data.InitSide == UnitSideType.Left)
        {
            m_CurTriggerCount++;
            List<int> ints = new List<int>();
            ints.Add(m_CurTriggerCount);
            ints.Add(m_TriggerCount);
            if (m_IsMaxModel)
            {
                // The test is strictly greater, so with a target of 3 the third release is still
                // allowed and the fourth fails.
                if (m_CurTriggerCount > m_TriggerCount)
                {
                    BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
                    //战斗中失败
                    BattleUIManager.Instance.RefreshBattleConditionResult(false);
                    m_OnFailInCombat();
                }
                else
                {
                    BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
                }
            }
            else
            {
                if (m_CurTriggerCount >= m_TriggerCount)
                {
                    BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
                    //战斗中完成
                    BattleUIManager.Instance.RefreshBattleConditionResult(true);
                }
                else
                {
                    BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
                }
            }
        }
    }

    public override bool JudgeInWin(params object[] pas)
    {
        List<int> ints = new List<int>();
        ints.Add(m_CurTriggerCount);
        ints.Add(m_TriggerCount);
        // Max mode always passes here, because going over the ceiling already failed the battle
        // during combat.
        if (!m_IsMaxModel && m_CurTriggerCount < m_TriggerCount)
        {
            BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
            BattleUIManager.Instance.RefreshBattleConditionResult(false);
            return false;
        }
        BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
        BattleUIManager.Instance.RefreshBattleConditionResult(true);
        return true;
    }
}
