/*
 * Base AI action model for a unit. Every hook does nothing, CanTriggerThisSkill refuses every
 * skill and both target queries return null, so subclasses override only the parts they need.
 */
using UnityEngine;
using System.Collections.Generic;
using static EnumLibrary;

public class ActionModel
{
    protected Unit m_Owner;
    /// <summary>
    /// pas is ignored here; subclasses read their own arguments from it by position.
    /// </summary>
    public ActionModel(Unit owner,params object[] pas)
    {
        m_Owner = owner;
    }

    public virtual void UpdateX()
    {

    }

    public virtual void FiexdUpdateX()
    {

    }

    public virtual bool CanTriggerThisSkill(BaseSkill skill)
    {
        return false;
    }

    public virtual void WhenSkillTrigger(BaseSkill skill)
    {

    }

    public virtual void WhenSkillEnd(BaseSkill skill)
    {

    }

    public virtual Unit Move2Target()
    {
        return null;
    }

    public virtual List<Unit> GetTargets(List<Unit> targets,BaseSkill skill)
    {
        return null;
    }

    public virtual void Destroy()
    {
        m_Owner = null;
    }
}
