/// <summary>
/// Time limit condition. Init shows a countdown from iParams[0] and registers a CountdownManager
/// callback that refreshes the UI counter with the remaining time, truncated to an int. A win
/// reports the condition as met, while time-up reports it as failed and returns false.
/// </summary>
public class TimeCondition : BattleCondition
{
    public TimeCondition() : base(BattleConditionType.Time)
    {

    }

    public override void Init(StagePassCondition condition, OnFailInCombat onFailInCombat)
    {
        int count = condition.iParams[0];
        BattleUIManager.Instance.RefreshBattleConditionProgress(null);
        BattleUIManager.Instance.RefreshCountdown(count);
        CountdownManager.GetInstance().Init(count, 1f);
        CountdownManager.GetInstance().RegisterCallback(UiCountdownCallback);
    }

    public override bool JudgeInWin(params object[] pas)
    {
        BattleUIManager.Instance.RefreshBattleConditionResult(true);
        return base.JudgeInWin(pas);
    }

    private void UiCountdownCallback()
    {
        BattleUIManager.Instance.RefreshCountdown((int)CountdownManager.GetInstance().RemainTime);
    }

    public override bool JudgeInTimeup()
    {
        BattleUIManager.Instance.RefreshBattleConditionResult(false);
        return false;
    }
}
