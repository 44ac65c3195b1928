/*
 * Forced-target model. While it is active, the owner may use only normal attacks, moves toward
 * m_Target and hits nothing else. Once the timer runs out or the target compares equal to null, it
 * switches the owner back to the attack-nearest model.
 */
using UnityEngine;
/// <summary>
/// 被嘲讽Model
/// </summary>
using System.Collections.Generic;
using static EnumLibrary;

public class BeSneerModel : ActionModel
{
    private Unit m_Target;
    private float m_Time;
    public Unit Target
    {
        get { return m_Target; }
    }
    /// <summary>
    /// pas[0] must be the Unit and pas[1] a boxed float; a boxed double or int throws
    /// InvalidCastException on unboxing.
    /// </summary>
    public BeSneerModel(Unit owner,params object[] pas) : base(owner,pas)
    {
        m_Target = (Unit)pas[0];
        m_Time = (float)pas[1];
    }

    public override bool CanTriggerThisSkill(BaseSkill skill)
    {
        if (skill.Config.type ==SkillType.SKILL_NORMAL_ATTACK)
        {
            return true;
        }
        return false;
    }

    public override List<Unit> GetTargets(List<Unit> targets, BaseSkill skill)
    {
        List<Unit> tempList = new List<Unit>();
        // The result is empty when the forced target is not among the candidates, so the attack
        // then hits nobody.
        if (targets.Contains(m_Target))
        {
            tempList.Add(m_Target); 
        }
 
        return tempList;
    }

    public override Unit Move2Target()
    {
        return m_Target;
    }
    public override void UpdateX()
    {
        base.UpdateX();
        // -1 marks an untimed effect that ends only when the target is gone; for example, m_Time 2
        // runs out after about two seconds of frames.
        if (m_Time != -1)
        {
            m_Time -= Time.deltaTime;
            if (m_Time <= 0)
            {
                m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
            }
        }

        if (m_Target == null)
        {
            m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
        }
    }
}
