/// <summary>
/// Counts deaths of left-side heroes reported by DEAD events. Once the count exceeds iParams[0],
/// the condition reports failure and calls the fail callback; with a limit of 1, the second hero
/// death fails the battle. Deaths of other units are ignored. On a win it always reports success,
/// and its progress UI receives null.
/// </summary>
public class DeadCountCondition : BattleCondition
{
    private int m_DeadCount;
    private int m_CurDeadCount = 0;

    public DeadCountCondition()
        : base(BattleConditionType.DeadCount)
    {

    }

    public override void Init(StagePassCondition condition, OnFailInCombat onFail)
    {
        base.Init(condition, onFail);
        m_DeadCount = condition.iParams[0];
        BattleUIManager.Instance.RefreshBattleConditionProgress(null);
    }

    public override void JudgeInCombat(params object[] pas)
    {
        UnitPropData data = UnitManager.GetInstance().GetData((int)pas[0]);
        if (data.InitSide == UnitSideType.Left && data.Type == UnitType.Hero)
        {
            m_CurDeadCount++;
            if (m_CurDeadCount > m_DeadCount)
            {
                BattleUIManager.Instance.RefreshBattleConditionResult(false);
                m_OnFailInCombat();
            }
        }
    }

    public override bool JudgeInWin(params object[] pas)
    {
        BattleUIManager.Instance.RefreshBattleConditionResult(true);
        return true;
    }
}
