using System.Collections.Generic;

/// <summary>
/// The unit's current state. Control states (stagger, guard break, airborne) break the casting
/// skill and last a fixed time; the dead state lasts until Revive.
/// </summary>
public class StateComp
{
    private static readonly Dictionary<UnitStateType, float> ControlTimes = new Dictionary<UnitStateType, float>
    {
        { UnitStateType.YingZhi, 0.5f },
        { UnitStateType.PoFang, 1f },
        { UnitStateType.FuKong, 1f },
        { UnitStateType.FuKongBeHit, 0.5f },
    };

    private Unit m_Owner;
    private UnitState m_CurState = new UnitState();

    public bool OutOfControl;
    public bool NotBeTarget;

    public StateComp(Unit owner)
    {
        m_Owner = owner;
    }

    public UnitState CurState
    {
        get { return m_CurState; }
    }

    public void Init()
    {
        m_CurState.State = UnitStateType.Idle;
        m_CurState.LeftTime = 0f;
    }

    public void ChangeState(UnitStateType type)
    {
        // Only Revive takes a unit out of the dead state.
        if (GetDeadState())
        {
            return;
        }
        float time;
        if (ControlTimes.TryGetValue(type, out time))
        {
            // A hero's avatar shows the control tip (the tip of an active cast broken here replaces it).
            if (m_Owner.Type == UnitType.Hero)
            {
                BattleUIManager.Instance.ShowTipsWhenBeControlled(m_Owner.AttributeComp.Prop);
            }
            m_Owner.BreakSkill();
        }
        SetState(type, time);
    }

    public void Revive()
    {
        SetState(UnitStateType.Idle, 0f);
    }

    /// <summary>
    /// A real change lets the unit's skills react to the state left and the state entered.
    /// </summary>
    private void SetState(UnitStateType type, float time)
    {
        UnitStateType old = m_CurState.State;
        m_CurState.State = type;
        m_CurState.LeftTime = time;
        if (old != type)
        {
            m_Owner.SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenExitSomeState, (int)old);
            m_Owner.SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenEnterSomeState, (int)type);
        }
    }

    public bool GetDeadState()
    {
        return m_CurState.State == UnitStateType.Dead;
    }

    /// <summary>
    /// Whether the unit may move or start a skill on its own.
    /// </summary>
    public bool CanAct()
    {
        return !OutOfControl && !GetDeadState() && !ControlTimes.ContainsKey(m_CurState.State);
    }

    public void OnUpdate(float deltaTime)
    {
        if (m_CurState.LeftTime <= 0f)
        {
            return;
        }
        m_CurState.LeftTime -= deltaTime;
        if (m_CurState.LeftTime <= 0f)
        {
            SetState(UnitStateType.Idle, 0f);
        }
    }
}
