using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks targets for one AOE type: 1 one unit by the config's priorities, 2 every unit within
/// aOEParam1 of that unit (or of the given centre), 3 every unit of the config's target type.
/// </summary>
public class TargetSelector
{
    public const int AOE_SINGLE = 1;
    public const int AOE_CIRCLE = 2;
    public const int AOE_ALL = 3;

    private int m_AOEType;

    public TargetSelector(int aOEType)
    {
        m_AOEType = aOEType;
    }

    /// <summary>
    /// Candidates are the living units of config.targetType that may be targeted, within
    /// [minDistance, maxDistance] of the owner (maxDistance 0 or less: the owner's ATK_DISTANCE);
    /// center, when given, is where the area lies (a bullet's target); else the owner's AI model
    /// narrows them before the priority pick.
    /// </summary>
    public List<Unit> Select(TargetSelectorConfig config, UnitPropData owner, SkillConfig skillConfig, Unit center)
    {
        Unit ownerUnit = owner.Owner;
        List<Unit> units = new List<Unit>(AssistTool.GetAllUnitOnIndecisive(config, owner));
        units.RemoveAll(u => u != ownerUnit && u.StateComp.NotBeTarget);
        List<Unit> result = new List<Unit>();
        if (m_AOEType == AOE_ALL)
        {
            result = units;
        }
        else
        {
            float maxDistance = config.maxDistance > 0 ? config.maxDistance : owner.GetRealProp(UnitPropType.ATK_DISTANCE);
            List<Unit> inRange = center != null ? units : ownerUnit.AiComp.FindTargets(AssistTool.GetRolesByDistance(config.minDistance, maxDistance, units, ownerUnit), null);
            Vector2 pos = center != null ? center.Get2DPosition() : ownerUnit.Get2DPosition();
            Unit main = AssistTool.GetUnitByTargetPriority(ownerUnit, config.statePriority, config.professionPriority, config.normalPriority, inRange, pos);
            if (main != null)
            {
                if (m_AOEType == AOE_CIRCLE)
                {
                    result = AssistTool.GetRolesByDistance(0, config.aOEParam1, units, main.Get2DPosition());
                }
                else
                {
                    result.Add(main);
                }
            }
        }
        if (config.targetNum > 0 && result.Count > config.targetNum)
        {
            result.RemoveRange(config.targetNum, result.Count - config.targetNum);
        }
        return result;
    }
}
