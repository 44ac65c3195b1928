using UnityEngine;
using System.Collections.Generic;

public class LinePegTopModel : ActionModel
{
    private float m_Speed;
    private Vector3 m_Direction;
    private BaseSkill m_Skill;
    private BulletEditorConfigItem m_BulletConfig;
    private TargetSelectorConfig m_SelectorConfig;
    private List<Unit> m_HitUnits = new List<Unit>();

    /// <summary>
    /// pas: speed, a flat direction, the skill, its bullet config and the selector of the units
    /// to hit. The owner spins along the line inside the battle area; each selectable unit it
    /// comes within attack distance of is hit once by the skill's bullet.
    /// </summary>
    public LinePegTopModel(Unit owner, params object[] pas) : base(owner, pas)
    {
        m_Speed = System.Convert.ToSingle(pas[0]);
        m_Direction = (Vector3)pas[1];
        m_Skill = (BaseSkill)pas[2];
        m_BulletConfig = (BulletEditorConfigItem)pas[3];
        m_SelectorConfig = (TargetSelectorConfig)pas[4];
        m_Owner.SteeringComp.FaceTo(m_Direction);
    }

    public override void UpdateX()
    {
        Vector3 delta = m_Direction * m_Speed * Time.deltaTime;
        if (BattleApp.Instance.InBattleArea(m_Owner.transform.position + delta))
        {
            m_Owner.transform.position += delta;
        }
        UnitPropData prop = m_Owner.AttributeComp.Prop;
        List<Unit> units = AssistTool.GetAllUnitOnIndecisive(m_SelectorConfig, prop);
        units = AssistTool.GetRolesByDistance(0f, prop.GetRealProp(UnitPropType.ATK_DISTANCE), units, m_Owner);
        foreach (Unit unit in units)
        {
            if (!m_HitUnits.Contains(unit))
            {
                m_HitUnits.Add(unit);
                Factory.CreateBullet(m_BulletConfig, prop, unit, m_Skill, m_SelectorConfig);
            }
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

    public override void Destroy()
    {
        base.Destroy();
        m_Skill = null;
        m_HitUnits.Clear();
    }
}
