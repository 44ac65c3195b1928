/*
 * SetTarget picks the unit to approach, Pause and Resume toggle chasing, and OnUpdate is called
 * with the frame's delta time. Each update drops a Move state to Idle and returns when paused,
 * targetless, unable to act or casting a skill. Otherwise it faces the target and goes Idle once
 * the edge gap is within ATK_DISTANCE. If the gap is larger, it steps toward the target and sets
 * Move.
 */
using UnityEngine;

/// <summary>
/// Walks the unit toward the target its AI picks until the target is within attack distance
/// (edge to edge), then stops and faces it.
/// </summary>
public class PathingComp
{
    private Unit m_Owner;
    private Unit m_Target;
    private bool m_Pause;

    public PathingComp(Unit owner)
    {
        m_Owner = owner;
    }

    public Unit Target
    {
        get { return m_Target; }
    }

    public void Pause()
    {
        m_Pause = true;
    }

    public void Resume()
    {
        m_Pause = false;
    }

    public void SetTarget(Unit target)
    {
        m_Target = target;
    }

    public void OnUpdate(float deltaTime)
    {
        StateComp state = m_Owner.StateComp;
        // A non-null AiComp.CurSkill means a skill is running, so pathing yields to it.
        if (m_Pause || m_Target == null || !state.CanAct() || m_Owner.AiComp.CurSkill != null)
        {
            if (state.CurState.State == UnitStateType.Move)
            {
                state.ChangeState(UnitStateType.Idle);
            }
            return;
        }
        UnitPropData prop = m_Owner.AttributeComp.Prop;
        m_Owner.SteeringComp.FaceTo(m_Target);
        float gap = AssistTool.CalculateDistance(m_Owner, m_Target);
        float range = prop.GetRealProp(UnitPropType.ATK_DISTANCE);
        if (gap <= range)
        {
            state.ChangeState(UnitStateType.Idle);
            return;
        }
        // The clamp keeps the step from overshooting into range: speed 4, deltaTime 0.5 and gap 3
        // with range 2 give min(2, 1) = 1.
        float step = Mathf.Min(prop.GetRealProp(UnitPropType.MOV_SPEED) * deltaTime, gap - range);
        Vector3 direction = m_Target.GetPosition() - m_Owner.GetPosition();
        // Zeroing y keeps the step on the ground plane when the two units differ in height.
        direction.y = 0f;
        m_Owner.SteeringComp.Move(direction.normalized * step);
        state.ChangeState(UnitStateType.Move);
    }
}
