/// <summary>
/// Base for stage pass conditions. Init stores the stage config and the fail callback. By default a
/// condition ignores combat events, approves a win and rejects time-up, and subclasses override
/// these. The manager routes combat events to a condition by its Type, and Destroy drops the stored
/// references.
/// </summary>
public class BattleCondition
{
    public delegate void OnFailInCombat();

    protected OnFailInCombat m_OnFailInCombat;
    private StagePassCondition m_Condition;
    private BattleConditionType m_Type;

    public BattleCondition()
    {
    }

    public BattleCondition(BattleConditionType type)
    {
        m_Type = type;
    }

    public BattleConditionType Type
    {
        get { return m_Type; }
    }

    public void Destroy()
    {
        m_OnFailInCombat = null;
        m_Condition = null;
    }

    public virtual void Init(StagePassCondition condition, OnFailInCombat onFailInCombat)
    {
        m_Condition = condition;
        m_OnFailInCombat = onFailInCombat;
    }

    public virtual void JudgeInCombat(params object[] pas)
    {
    }

    public virtual bool JudgeInWin(params object[] pas)
    {
        return true;
    }

    public virtual bool JudgeInTimeup()
    {
        return false;
    }
}
