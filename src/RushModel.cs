/*
 * A charge action for a skill. The constructor reads five parameters from pas. UpdateX waits out
 * the delay, then each frame faces the target and steps toward it, accelerating until the edge gap
 * reaches m_StopDistance. Any step that would leave the battle area is skipped. GetTargets narrows
 * the skill's hits to that one unit, and WhenSkillEnd returns the AI to the attack-nearest model.
 */
using UnityEngine;
using System.Collections.Generic;

public class RushModel : ActionModel
{
    private float m_Speed;
    private float m_StopDistance;
    private float m_DelayTime;
    private float m_Acceleration;
    private Unit m_Target;
    private Transform m_OwnerTran;

    /// <summary>
    /// pas: speed, the edge distance to stop at, a delay before the run, the acceleration per
    /// second and the unit rushed at. The owner charges it inside the battle area; the skill
    /// keeps only that target.
    /// </summary>
    public RushModel(Unit owner, params object[] pas) : base(owner, pas)
    {
        m_Speed = System.Convert.ToSingle(pas[0]);
        m_StopDistance = System.Convert.ToSingle(pas[1]);
        m_DelayTime = System.Convert.ToSingle(pas[2]);
        m_Acceleration = System.Convert.ToSingle(pas[3]);
        m_Target = (Unit)pas[4];
        m_OwnerTran = m_Owner.transform;
    }

    public override void UpdateX()
    {
        if (m_Target == null)
        {
            // With no target nothing happens, and the delay does not count down either.
            return;
        }
        if (m_DelayTime > 0)
        {
            m_DelayTime -= Time.deltaTime;
            // The frame that uses up the delay still does not move; the charge starts on the next
            // frame.
            return;
        }
        m_Owner.SteeringComp.FaceTo(m_Target);
        float gap = AssistTool.CalculateDistance(m_Owner, m_Target);
        if (gap > m_StopDistance)
        {
            Vector3 direction = m_Target.GetPosition() - m_OwnerTran.position;
            direction.y = 0f;
            // The step is capped by the remaining gap: speed 10, deltaTime 0.1, gap 3 and stop 2.5
            // give min(1, 0.5) = 0.5.
            Vector3 delta = direction.normalized * Mathf.Min(m_Speed * Time.deltaTime, gap - m_StopDistance);
            // A step that would leave the area is dropped whole rather than shortened, so the
            // owner stands at the edge while its speed keeps growing.
            if (BattleApp.Instance.InBattleArea(m_OwnerTran.position + delta))
            {
                m_OwnerTran.position += delta;
            }
            // Speed grows only while the owner is short of the stop distance: acceleration 5 over
            // 0.1 s adds 0.5.
            m_Speed += m_Acceleration * Time.deltaTime;
        }
    }

    public override void WhenSkillEnd(BaseSkill skill)
    {
        m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
    }

    public override List<Unit> GetTargets(List<Unit> targets, BaseSkill skill)
    {
        List<Unit> tempList = new List<Unit>();
        // If the target is not among the candidates, the list stays empty and the skill hits
        // nothing.
        if (targets.Contains(m_Target))
        {
            tempList.Add(m_Target);
        }
        return tempList;
    }

    public override void Destroy()
    {
        base.Destroy();
        m_Target = null;
        m_OwnerTran = null;
    }
}
