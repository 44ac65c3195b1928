using System.Collections.Generic;

/// <summary>
/// The unit's behaviour: the current ActionModel decides which skills may fire, which unit to walk
/// to and which targets a skill keeps; AiComp also tracks the skill being cast, from its trigger
/// to its end.
/// </summary>
public class AiComp
{
    private Unit m_Owner;
    private ActionModel m_Model;
    private List<ActionModel> m_OldModels = new List<ActionModel>();
    private BaseSkill m_CurSkill;

    public AiComp(Unit owner)
    {
        m_Owner = owner;
    }

    public ActionModel CurModel
    {
        get { return m_Model; }
    }

    public BaseSkill CurSkill
    {
        get { return m_CurSkill; }
    }

    public void Init()
    {
        ChangeActionModel(EnumLibrary.ActionModel.ATTACK_NEAREST_MODEL);
    }

    /// <summary>
    /// Builds the model the value names with the caller's arguments; values no model class holds
    /// (pathing, move forward, lock attack, fear) attack the nearest unit. The old model is
    /// destroyed on the next update, since a model often switches itself from inside its own
    /// methods.
    /// </summary>
    public void ChangeActionModel(EnumLibrary.ActionModel type, params object[] pas)
    {
        if (m_Model != null)
        {
            m_OldModels.Add(m_Model);
        }
        switch (type)
        {
            case EnumLibrary.ActionModel.BE_SNEER_MODEL:
                m_Model = new BeSneerModel(m_Owner, pas);
                break;
            case EnumLibrary.ActionModel.DASH_MODEL:
                m_Model = new DashModel(m_Owner, pas);
                break;
            case EnumLibrary.ActionModel.RUSH_MODEL:
                m_Model = new RushModel(m_Owner, pas);
                break;
            case EnumLibrary.ActionModel.LINE_PEG_TOP_MODEL:
                m_Model = new LinePegTopModel(m_Owner, pas);
                break;
            case EnumLibrary.ActionModel.WHIRL_PEG_TOP_MODEL:
                m_Model = new WhirlPegTopModel(m_Owner, pas);
                break;
            default:
                m_Model = new AttackNearestModel(m_Owner, pas);
                break;
        }
    }

    public List<Unit> FindTargets(List<Unit> targets, BaseSkill skill)
    {
        return m_Model.GetTargets(targets, skill);
    }

    /// <summary>
    /// A skill may fire on its own when nothing is being cast, the unit is free to act and the
    /// model allows the skill.
    /// </summary>
    public bool CanTriggerSkill(BaseSkill skill)
    {
        return m_CurSkill == null && m_Owner.StateComp.CanAct() && m_Model.CanTriggerThisSkill(skill);
    }

    /// <summary>
    /// A newly fired skill cuts short the one still casting.
    /// </summary>
    public void WhenSkillTrigger(BaseSkill skill)
    {
        if (m_CurSkill != null && m_CurSkill != skill)
        {
            m_Owner.BreakSkill();
        }
        m_CurSkill = skill;
        m_Model.WhenSkillTrigger(skill);
    }

    public void WhenSkillEnd(BaseSkill skill)
    {
        if (m_CurSkill == skill)
        {
            m_CurSkill = null;
            UnitStateType state = m_Owner.StateComp.CurState.State;
            if (state == UnitStateType.Attack || state == UnitStateType.ActiveSkill)
            {
                m_Owner.StateComp.ChangeState(UnitStateType.Idle);
            }
        }
        m_Model.WhenSkillEnd(skill);
    }

    public void OnUpdate(float deltaTime)
    {
        DestroyOldModels();
        m_Model.UpdateX();
        m_Model.FiexdUpdateX();
        if (m_CurSkill == null && m_Owner.StateComp.CanAct())
        {
            m_Owner.PathingComp.SetTarget(m_Model.Move2Target());
        }
    }

    public void Destroy()
    {
        DestroyOldModels();
        m_Model.Destroy();
        m_CurSkill = null;
    }

    private void DestroyOldModels()
    {
        foreach (ActionModel model in m_OldModels)
        {
            model.Destroy();
        }
        m_OldModels.Clear();
    }
}
