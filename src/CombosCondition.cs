/*
 * Requires a combo streak of at least iParams[0] hits. Each combo event extends the current
 * streak, or restarts it at 1 when BattleApp reports no combo in progress. The longest streak so
 * far is what the progress UI shows and what the win check compares against the target.
 */
using System.Collections.Generic;

public class CombosCondition : BattleCondition
{
    private int m_TargetCombosCount;
    private int m_CurCombos;
    private int m_CurMaxCombos;

    public CombosCondition()
        : base(BattleConditionType.Combos)
    {
    }

    public override void Init(StagePassCondition condition, OnFailInCombat onFail)
    {
        base.Init(condition, onFail);
        m_TargetCombosCount = condition.iParams[0];
        List<int> ints = new List<int>();
        ints.Add(m_CurMaxCombos);
        ints.Add(m_TargetCombosCount);
        BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
    }

    public override void JudgeInCombat(params object[] pas)
    {
        // The reset happens before the increment, so an event that breaks a streak still counts as
        // the first hit of a new one.
        if (!BattleApp.Instance.IsCombo)
        {
            m_CurCombos = 0;
        }
        m_CurCombos++;
        if (m_CurCombos > m_CurMaxCombos)
        {
            m_CurMaxCombos = m_CurCombos;
            List<int> ints = new List<int>();
            ints.Add(m_CurMaxCombos);
            ints.Add(m_TargetCombosCount);
            BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
        }

        // Once the target is reached, every later combo event reports completion again. With a
        // target of 5, streaks of 3 and then 5 complete it on the fifth hit of the second streak.
        if (m_CurMaxCombos >= m_TargetCombosCount)
        {
            List<int> ints = new List<int>();
            ints.Add(m_CurMaxCombos);
            ints.Add(m_TargetCombosCount);
            BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
            //战斗中完成
            BattleUIManager.Instance.RefreshBattleConditionResult(true);
        }
    }

    public override bool JudgeInWin(params object[] pas)
    {
        List<int> ints = new List<int>();
        ints.Add(m_CurMaxCombos);
        ints.Add(m_TargetCombosCount);
        if (m_CurMaxCombos < m_TargetCombosCount)
        {
            BattleUIManager.Instance.RefreshBattleConditionProgress(ints);
            BattleUIManager.Instance.RefreshBattleConditionResult(false);
            return false;
        }
        return true;
    }
}
