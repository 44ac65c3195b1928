/*
 * Makes the owner carry a grabbed target along. The constructor breaks the target's skill, pauses
 * its steering and pathing and marks it out of control. UpdateX moves both units by a fixed
 * velocity, and WhenSkillEnd restores the target and switches the owner back to attacking the
 * nearest unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class DashModel : ActionModel
{
    private float m_Speed;
    private Unit m_Target;
    private Vector3 m_TempDelta;

    private Vector3 m_Delta;
    private Transform m_OwnerTran;
    private Transform m_TargetTran;
    /// <summary>
    /// pas[0] is a boxed float speed and pas[1] the target Unit, which must be non-null because its
    /// transform is read at once.
    /// </summary>
    public DashModel(Unit owner,params object[] pas) : base(owner,pas)
    {
        m_Speed = (float)pas[0];
        m_Target = (Unit)pas[1];

        m_OwnerTran = m_Owner.transform;
        m_TargetTran = m_Target.transform;


        m_Target.BreakSkill();

        m_Target.SteeringComp.Pause();
        m_Target.PathingComp.Pause();
        m_Target.StateComp.OutOfControl = true;

        // The velocity is fixed from the owner's facing at construction, so later turns do not
        // bend the dash; for example, speed 10 at 50 fps moves 0.2 units a frame.
        m_TempDelta = m_OwnerTran.forward * m_Speed;
    }

    public override void UpdateX()
    {
        m_Delta = m_TempDelta * Time.deltaTime;
        if (m_Target != null)
        {
            // Only the target's next position is checked, and if it would leave the area neither
            // unit moves, so the pair stays together.
            if (BattleApp.Instance.InBattleArea(m_TargetTran.position + m_Delta))
            {
                m_OwnerTran.position += m_Delta;
                m_TargetTran.position += m_Delta;
            }
        }
        else
        {
            if (BattleApp.Instance.InBattleArea(m_OwnerTran.position + m_Delta))
            {
                m_OwnerTran.position += m_Delta;
            }
        }
        
    }

    public override void WhenSkillEnd(BaseSkill skill)
    {
        m_Target.StateComp.OutOfControl = false;
        m_Target.SteeringComp.Resume();
        m_Target.PathingComp.Resume();

        //改成普通攻击状态
        m_Owner.AiComp.ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
    }

    public override List<Unit> GetTargets(List<Unit> targets,BaseSkill skill)
    {
        List<Unit> tempList = new List<Unit>();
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
        m_TargetTran = null;
        m_OwnerTran = null;
    }
}
