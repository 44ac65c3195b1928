using UnityEngine;
using System.Collections.Generic;

public class WhirlPegTopModel : ActionModel
{
    private float m_Speed;
    private float m_Time;

    /// <summary>
    /// pas: speed and duration. The owner whirls after the nearest enemy until it touches it, for
    /// the duration or until the skill ends, then returns to attacking the nearest unit.
    /// </summary>
    public WhirlPegTopModel(Unit owner, params object[] pas) : base(owner, pas)
    {
        m_Speed = System.Convert.ToSingle(pas[0]);
        m_Time = System.Convert.ToSingle(pas[1]);
    }

    public override void UpdateX()
    {
        m_Time -= Time.deltaTime;
        if (m_Time <= 0)
        {
            m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
            return;
        }
        Unit target = AssistTool.GetNearestTarget(m_Owner);
        if (target == null)
        {
            return;
        }
        float gap = AssistTool.CalculateDistance(m_Owner, target);
        Vector3 direction = target.GetPosition() - m_Owner.GetPosition();
        direction.y = 0f;
        Vector3 delta = direction.normalized * Mathf.Min(m_Speed * Time.deltaTime, gap);
        if (BattleApp.Instance.InBattleArea(m_Owner.transform.position + delta))
        {
            m_Owner.transform.position += delta;
        }
    }

    public override void WhenSkillEnd(BaseSkill skill)
    {
        m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
    }

    public override List<Unit> GetTargets(List<Unit> targets, BaseSkill skill)
    {
        return targets;
    }
}
