using System;
using System.Collections.Generic;
using static EnumLibrary;
using UnityEngine;

/// <summary>
/// Static helpers for picking battle targets, measuring edge-to-edge distance and finding named
/// child transforms on scene and model hierarchies.
/// </summary>
public class AssistTool
{
    /// <summary>
    /// Filled by CheckAnchor. FindModelAnchors replaces it with a new dictionary on each call, so a
    /// dictionary returned earlier is not changed by a later call.
    /// </summary>
    private static Dictionary<string, Transform> result;

    /// <summary>
    /// Returns the units GetUnitsByTargetType picks for config.targetType. The finish flag is read
    /// but does not change the result.
    /// </summary>
    public static List<Unit> GetAllUnitOnIndecisive(TargetSelectorConfig config, UnitPropData owner)
    {
        List<Unit> result = new List<Unit>();
        bool flag = false;
        result = AssistTool.GetUnitsByTargetType(config.targetType, owner, ref flag);
        List<Unit> result2;
        if (flag)
        {
            result2 = result;
        }
        else
        {
            result2 = result;
        }
        return result2;
    }

    /// <summary>
    /// Builds the candidate list for one target type. Only Own sets isFinish to true; every other
    /// type leaves the caller's value unchanged. An unlisted type returns an empty list.
    /// </summary>
    public static List<Unit> GetUnitsByTargetType(TargetType type, UnitPropData ownerData, ref bool isFinish)
    {
        List<Unit> list = new List<Unit>();
        switch (type)
        {
            case TargetType.OppositeSide:
                {
                    // Any side other than Left is treated as the right side, so the opposite side
                    // is then the left.
                    if (ownerData.Side == UnitSideType.Left)
                    {
                        list = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
                    }
                    else
                    {
                        list = UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living);
                    }
                    break;
                }
            case TargetType.All:
                // Right-side living units come first, then left-side ones. Later picks that keep
                // the first tie depend on this order.
                list = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
                list.AddRange(UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living));
                break;
            case TargetType.Own:
                {
                    // Yields at most one unit. If the owner's UID is no longer registered, the
                    // list stays empty.
                    Unit unitByUID = UnitManager.GetInstance().GetUnitByUID(ownerData.Uid);
                    if (unitByUID != null)
                    {
                        list.Add(unitByUID);
                    }
                    isFinish = true;
                    break;
                }
            case TargetType.OwnSide:
                {
                    if (ownerData.Side == UnitSideType.Left)
                    {
                        list = UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living);
                    }
                    else
                    {
                        list = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
                    }
                    break;
                }
            case TargetType.FriendSide:
                {
                    if (ownerData.Side == UnitSideType.Left)
                    {
                        list = UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living);
                    }
                    else
                    {
                        list = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
                    }
                    // Same as OwnSide but without the owner itself, so a lone owner gives an empty
                    // list.
                    Unit unitByUID2 = UnitManager.GetInstance().GetUnitByUID(ownerData.Uid);
                    if (unitByUID2 != null)
                    {
                        list.Remove(unitByUID2);
                    }
                    break;
                }
        }
        return list;
    }

    /// <summary>
    /// Picks one target in three stages: state filter, then profession filter, then one scoring
    /// rule. Each filter that leaves nothing falls back to the set it was given, so a non-empty
    /// input never filters down to empty. Empty targets returns null.
    /// </summary>
    public static Unit GetUnitByTargetPriority(Unit owner, StateSelectPriority statePriority, ProfessionSelectPriority professionPriority, NormalSelectPriority normalPriority, List<Unit> targets, Vector2 pos)
    {
        Unit result = null;
        Unit result2;
        if (targets.Count <= 0)
        {
            result2 = result;
        }
        else
        {
            List<Unit> list = new List<Unit>();
            switch (statePriority)
            {
                case StateSelectPriority.AnyState:
                    list = targets;
                    break;
                case StateSelectPriority.ActiveSkill:
                    foreach (Unit unit in targets)
                    {
                        if (unit.StateComp.CurState.State == UnitStateType.ActiveSkill)
                        {
                            list.Add(unit);
                        }
                    }
                    break;
                case StateSelectPriority.FuKong:
                    foreach (Unit unit2 in targets)
                    {
                        if (unit2.StateComp.CurState.State == UnitStateType.FuKong || unit2.StateComp.CurState.State == UnitStateType.FuKongBeHit)
                        {
                            list.Add(unit2);
                        }
                    }
                    break;
            }
            // No unit matched the state filter, so every target stays a candidate.
            if (list.Count == 0)
            {
                list = targets;
            }
            List<Unit> list2 = new List<Unit>();
            switch (professionPriority)
            {
                case ProfessionSelectPriority.AnyProfession:
                    list2 = list;
                    break;
                case ProfessionSelectPriority.Assassin:
                    foreach (Unit unit3 in list)
                    {
                        if (unit3.AttributeComp.Prop.Config.profession == CardProfession.CAREER_ASSASSIN)
                        {
                            list2.Add(unit3);
                        }
                    }
                    break;
                case ProfessionSelectPriority.Fighter:
                    foreach (Unit unit4 in list)
                    {
                        if (unit4.AttributeComp.Prop.Config.profession == CardProfession.CAREER_FIGHTER)
                        {
                            list2.Add(unit4);
                        }
                    }
                    break;
                case ProfessionSelectPriority.Supporter:
                    foreach (Unit unit5 in list)
                    {
                        if (unit5.AttributeComp.Prop.Config.profession == CardProfession.CAREER_SUPPORTER)
                        {
                            list2.Add(unit5);
                        }
                    }
                    break;
            }
            // Same fallback for the profession filter. It falls back to the state-filtered set,
            // not to the full target list.
            if (list2.Count == 0)
            {
                list2 = list;
            }
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            float num4 = 0f;
            float num5 = 0f;
            float num6 = 0f;
            int count = list2.Count;
            switch (normalPriority)
            {
                // Strict comparison keeps the first unit among equal distances, in list order.
                case NormalSelectPriority.Nearest:
                    {
                        num = float.MaxValue;
                        int count2 = list2.Count;
                        for (int i = 0; i < count2; i++)
                        {
                            num2 = AssistTool.CalculateDistance(list2[i], pos);
                            if (num > num2)
                            {
                                num = num2;
                                result = list2[i];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.Farthest:
                    {
                        // Starts at 0 with a strict comparison, so when every candidate is at
                        // distance 0, none is chosen and the result is null.
                        num = 0f;
                        int count3 = list2.Count;
                        for (int j = 0; j < count3; j++)
                        {
                            num2 = AssistTool.CalculateDistance(list2[j], pos);
                            if (num < num2)
                            {
                                num = num2;
                                result = list2[j];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpValueLowest:
                    {
                        num3 = float.MaxValue;
                        int count4 = list2.Count;
                        for (int k = 0; k < count4; k++)
                        {
                            num4 = list2[k].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
                            if (num4 < num3)
                            {
                                num3 = num4;
                                result = list2[k];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpValueHighest:
                    {
                        // Starting at 0 with a strict comparison means a candidate whose current
                        // HP is 0 or below is never chosen here.
                        num3 = 0f;
                        int count5 = list2.Count;
                        for (int l = 0; l < count5; l++)
                        {
                            num4 = list2[l].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
                            if (num4 > num3)
                            {
                                num3 = num4;
                                result = list2[l];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.Random:
                    // The int overload of Random.Range excludes the maximum, so the index runs 0
                    // to Count-1.
                    result = list2[UnityEngine.Random.Range(0, list2.Count)];
                    break;
                case NormalSelectPriority.HpPercentLowest:
                    {
                        // Starts above 1 so that any ratio up to full health can win. For example,
                        // 30 of 120 HP gives 0.25.
                        num5 = 1.1f;
                        int count6 = list2.Count;
                        for (int m = 0; m < count6; m++)
                        {
                            num6 = list2[m].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP) / list2[m].AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
                            if (num6 < num5)
                            {
                                num5 = num6;
                                result = list2[m];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpPercentHighest:
                    {
                        num5 = 0f;
                        int count7 = list2.Count;
                        for (int n = 0; n < count7; n++)
                        {
                            num6 = list2[n].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP) / list2[n].AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
                            if (num6 > num5)
                            {
                                num5 = num6;
                                result = list2[n];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.DebuffMost:
                    {
                        int num7 = 0;
                        foreach (Unit unit6 in list2)
                        {
                            int debuffCount = unit6.BuffComp.GetDebuffCount();
                            // Uses >= so the last unit among equal counts wins. With no debuffs
                            // anywhere, the last candidate is still chosen.
                            if (debuffCount >= num7)
                            {
                                num7 = debuffCount;
                                result = unit6;
                            }
                        }
                        break;
                    }
                // Returns the first candidate whose UID matches the owner's last attacker. With no
                // match, the result stays null.
                case NormalSelectPriority.LastAttacker:
                    foreach (Unit unit7 in list2)
                    {
                        if (unit7.UID == owner.StatistilcalComp.LastAttackerUid)
                        {
                            result2 = unit7;
                            return result2;
                        }
                    }
                    break;
            }
            // Any priority value not handled above leaves the result null.
            result2 = result;
        }
        return result2;
    }

    /// <summary>
    /// Keeps targets whose edge-to-edge distance to the owner lies within [minDistance,
    /// maxDistance], bounds inclusive, in input order.
    /// </summary>
    public static List<Unit> GetRolesByDistance(float minDistance, float maxDistance, List<Unit> targets, Unit owner)
    {
        List<Unit> list = new List<Unit>();
        int count = targets.Count;
        int num = 0;
        while (true)
        {
            if (num >= count)
            {
                break;
            }
            Unit unit = targets[num];
            float num2 = AssistTool.CalculateDistance(unit, owner);
            if (num2 >= minDistance && num2 <= maxDistance)
            {
                list.Add(unit);
            }
            num++;
        }
        return list;
    }

    /// <summary>
    /// Same filter measured from a point, so only the target's radius is subtracted.
    /// </summary>
    public static List<Unit> GetRolesByDistance(float minDistance, float maxDistance, List<Unit> targets, Vector2 pos)
    {
        List<Unit> list = new List<Unit>();
        int count = targets.Count;
        int num = 0;
        while (true)
        {
            if (num >= count)
            {
                break;
            }
            Unit unit = targets[num];
            float num2 = AssistTool.CalculateDistance(unit, pos);
            if (num2 >= minDistance && num2 <= maxDistance)
            {
                list.Add(unit);
            }
            num++;
        }
        return list;
    }

    /// <summary>
    /// Nearest living enemy that can be targeted and is not invincible. Returns null when there is
    /// none, or when every gap is 999 or more, since the start value 999 is only beaten by a
    /// strictly smaller gap.
    /// </summary>
    public static Unit GetNearestTarget(Unit unit)
    {
        Unit result = null;
        List<Unit> list = (unit.AttributeComp.Prop.Side != UnitSideType.Left) ? UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living) : UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
        List<Unit> list2 = new List<Unit>();
        foreach (Unit unit2 in list)
        {
            // Units flagged NotBeTarget or invincible are dropped before distances are measured.
            if (!unit2.StateComp.NotBeTarget && !unit2.BuffComp.IsInvincible())
            {
                list2.Add(unit2);
            }
        }
        float num = 999f;
        float num2 = 0f;
        foreach (Unit unit3 in list2)
        {
            num2 = AssistTool.CalculateDistance(unit3, unit);
            if (num > num2)
            {
                num = num2;
                result = unit3;
            }
        }
        return result;
    }

    /// <summary>
    /// Gap between the two units' edges on the 2D plane, never negative. For example, centres 5
    /// apart with radii 1 and 1.5 give 2.5. Overlapping units give 0.
    /// </summary>
    public static float CalculateDistance(Unit target1, Unit target2)
    {
        float num = Vector2.Distance(target1.Get2DPosition(), target2.Get2DPosition());
        num -= target1.GetRadius();
        num -= target2.GetRadius();
        if (num < 0f)
        {
            num = 0f;
        }
        return num;
    }

    /// <summary>
    /// Gap from the unit's edge to a point, clamped at 0. For example, a point 3 from the centre
    /// with radius 1 gives 2.
    /// </summary>
    public static float CalculateDistance(Unit target1, Vector2 target2)
    {
        float num = Vector2.Distance(target1.Get2DPosition(), target2);
        num -= target1.GetRadius();
        if (num < 0f)
        {
            num = 0f;
        }
        return num;
    }

    /// <summary>
    /// Maps the 18 slot names to ids. The L_aXb slots are 1-9 and the R_aXb slots are 10-18, where
    /// id = (a-1)*3 + b, plus 9 on the right. For example, R_2X3 gives 15.
    /// </summary>
    public static Dictionary<int, PositionPoint> FindPositionPoints(Transform parent)
    {
        Dictionary<int, PositionPoint> result = new Dictionary<int, PositionPoint>();
        // Without includeInactive, this returns only active objects, and it includes parent
        // itself.
        Transform[] componentsInChildren = parent.GetComponentsInChildren<Transform>();
        int num = componentsInChildren.Length;
        int num2 = 0;
        while (true)
        {
            if (num2 < num)
            {
                Transform transform = componentsInChildren[num2];
                if (transform != null)
                {
                    switch (transform.name)
                    {
                        case "L_1X1":
                            // Dictionary.Add throws if two children share a slot name. A slot
                            // object without PositionPoint is stored as null.
                            result.Add(1, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_1X2":
                            result.Add(2, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_1X3":
                            result.Add(3, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_2X1":
                            result.Add(4, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_2X2":
                            result.Add(5, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_2X3":
                            result.Add(6, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_3X1":
                            result.Add(7, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_3X2":
                            result.Add(8, transform.GetComponent<PositionPoint>());
                            break;
                        case "L_3X3":
                            result.Add(9, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_1X1":
                            result.Add(10, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_1X2":
                            result.Add(11, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_1X3":
                            result.Add(12, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_2X1":
                            result.Add(13, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_2X2":
                            result.Add(14, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_2X3":
                            result.Add(15, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_3X1":
                            result.Add(16, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_3X2":
                            result.Add(17, transform.GetComponent<PositionPoint>());
                            break;
                        case "R_3X3":
                            result.Add(18, transform.GetComponent<PositionPoint>());
                            break;
                    }
                }
                num2++;
                continue;
            }
            break;
        }
        return result;
    }

    /// <summary>
    /// Collects the named body anchors under target, keyed by their object name. Names that are not
    /// listed are ignored.
    /// </summary>
    public static Dictionary<string, Transform> FindModelAnchors(Transform target)
    {
        AssistTool.result = new Dictionary<string, Transform>();
        AssistTool.CheckAnchor(target);
        return AssistTool.result;
    }

    private static void CheckAnchor(Transform target)
    {
        Transform[] componentsInChildren = target.GetComponentsInChildren<Transform>();
        int num = componentsInChildren.Length;
        int num2 = 0;
        while (true)
        {
            if (num2 < num)
            {
                Transform transform = componentsInChildren[num2];
                switch (transform.name)
                {
                    case "BODY_CENTER":
                        // Dictionary.Add throws if the hierarchy holds two objects with the same
                        // anchor name.
                        AssistTool.result.Add("BODY_CENTER", transform);
                        break;
                    case "BODY_FREE_BOTTOM":
                        AssistTool.result.Add("BODY_FREE_BOTTOM", transform);
                        break;
                    case "BODY_FREE_CENTER":
                        AssistTool.result.Add("BODY_FREE_CENTER", transform);
                        break;
                    case "BODY_FREE_TOP":
                        AssistTool.result.Add("BODY_FREE_TOP", transform);
                        break;
                    case "BODY_HEAD":
                        AssistTool.result.Add("BODY_HEAD", transform);
                        break;
                    case "BODY_LEFT_FOOT":
                        AssistTool.result.Add("BODY_LEFT_FOOT", transform);
                        break;
                    case "BODY_LEFT_HAND":
                        AssistTool.result.Add("BODY_LEFT_HAND", transform);
                        break;
                    case "BODY_LEFT_LEG":
                        AssistTool.result.Add("BODY_LEFT_LEG", transform);
                        break;
                    case "BODY_RIGHT_FOOT":
                        AssistTool.result.Add("BODY_RIGHT_FOOT", transform);
                        break;
                    case "BODY_RIGHT_HAND":
                        AssistTool.result.Add("BODY_RIGHT_HAND", transform);
                        break;
                    case "BODY_RIGHT_LEG":
                        AssistTool.result.Add("BODY_RIGHT_LEG", transform);
                        break;
                    case "BODY_FREE_BIND_BOTTOM":
                        AssistTool.result.Add("BODY_FREE_BIND_BOTTOM", transform);
                        break;
                }
                num2++;
                continue;
            }
            break;
        }
    }
}
