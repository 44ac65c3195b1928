/*
 * Default action model. It allows every skill, moves toward the nearest unit found by AssistTool,
 * and returns the candidate target list unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackNearestModel : ActionModel
{
	public AttackNearestModel (Unit owner,params object[] pas) : base(owner,pas)
    {

    }

    public override bool CanTriggerThisSkill(BaseSkill skill)
    {
        return true;
    }



    public override void UpdateX()
    {
        
    }
    public override Unit Move2Target()
    {
        return AssistTool.GetNearestTarget(m_Owner);
    }

    public override List<Unit> GetTargets(List<Unit> targets,BaseSkill skill)
    {
        return targets;
    }
}
