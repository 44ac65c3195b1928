/*
 * Static helpers for battle targeting and scene lookup. Candidate lists come from UnitManager by
 * side and living state (GetUnitsByTargetType), and GetUnitByTargetPriority narrows them to one
 * unit by state, then profession, then a final ranking. Distances subtract unit radii, so they
 * measure the gap between edges, not between centres. Two scans walk a transform hierarchy by
 * child name: one maps formation slot names to integer keys, the other gathers named anchor
 * transforms into the static result dictionary, which FindModelAnchors must create before
 * CheckAnchor fills it.
 */
using System;
using System.Collections.Generic;
using static EnumLibrary;
using UnityEngine;

public class AssistTool
{
    /// <summary>
    /// Shared between FindModelAnchors and CheckAnchor. Each FindModelAnchors call swaps in a new
    /// dictionary, so a dictionary returned by an earlier call is left as it was. Before the first
    /// FindModelAnchors call this field is null.
    /// </summary>
    private static Dictionary<string, Transform> result;

    /// <summary>
    /// Resolves config.targetType against the owner through GetUnitsByTargetType. The same list is
    /// returned whether or not isFinish comes back true.
    /// </summary>
    public static List<Unit> GetAllUnitOnIndecisive(TargetSelectorConfig config, UnitPropData owner)
    {
        List<Unit> units = new List<Unit>();
        bool isFinish = false;
        units = AssistTool.GetUnitsByTargetType(config.targetType, owner, ref isFinish);
        List<Unit> result;
        if (isFinish)
        {
            result = units;
        }
        else
        {
            result = units;
        }
        return result;
    }

    /// <summary>
    /// Only the Own case sets isFinish, and it sets it to true; every other case leaves the
    /// caller's value as it was. A type not handled by the switch returns the empty list created
    /// here.
    /// </summary>
    public static List<Unit> GetUnitsByTargetType(TargetType type, UnitPropData ownerData, ref bool isFinish)
    {
        List<Unit> list = new List<Unit>();
        switch (type)
        {
            case TargetType.OppositeSide:
                {
                    // Only Left is tested, so an owner on any other side gets the left-side units
                    // as its opposite side.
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
                // Right-side living units come first; the left-side ones are appended onto that
                // same list object.
                list = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
                list.AddRange(UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living));
                break;
            case TargetType.Own:
                {
                    // If the owner's UID matches no unit, the list stays empty, but isFinish is
                    // still set.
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
                    // FriendSide is OwnSide minus the owner. Remove drops only the first matching
                    // entry, and does nothing if the owner is not in the list.
                    Unit unitByUID = UnitManager.GetInstance().GetUnitByUID(ownerData.Uid);
                    if (unitByUID != null)
                    {
                        list.Remove(unitByUID);
                    }
                    break;
                }
        }
        return list;
    }

    /// <summary>
    /// Selection runs in three stages: state filter, profession filter, then a ranking. Each filter
    /// falls back to its input when it keeps nothing, so a preference can never empty the pool.
    /// Example: targets A (fighter, idle), B (assassin, FuKong), C (assassin, ActiveSkill) with
    /// FuKong, Supporter, Nearest. The state filter keeps [B], the Supporter filter matches nothing
    /// and falls back to [B], and Nearest picks B. An empty targets list returns null.
    /// </summary>
    public static Unit GetUnitByTargetPriority(Unit owner, StateSelectPriority statePriority, ProfessionSelectPriority professionPriority, NormalSelectPriority normalPriority, List<Unit> targets, Vector2 pos)
    {
        Unit chosen = null;
        Unit result;
        if (targets.Count <= 0)
        {
            result = chosen;
        }
        else
        {
            List<Unit> stateFiltered = new List<Unit>();
            switch (statePriority)
            {
                case StateSelectPriority.AnyState:
                    stateFiltered = targets;
                    break;
                case StateSelectPriority.ActiveSkill:
                    foreach (Unit unit in targets)
                    {
                        if (unit.StateComp.CurState.State == UnitStateType.ActiveSkill)
                        {
                            stateFiltered.Add(unit);
                        }
                    }
                    break;
                case StateSelectPriority.FuKong:
                    foreach (Unit unit in targets)
                    {
                        // Both FuKong and FuKongBeHit count as a match for this priority.
                        if (unit.StateComp.CurState.State == UnitStateType.FuKong || unit.StateComp.CurState.State == UnitStateType.FuKongBeHit)
                        {
                            stateFiltered.Add(unit);
                        }
                    }
                    break;
            }
            // The state preference found no match, so every target stays in play.
            if (stateFiltered.Count == 0)
            {
                stateFiltered = targets;
            }
            List<Unit> candidates = new List<Unit>();
            switch (professionPriority)
            {
                case ProfessionSelectPriority.AnyProfession:
                    candidates = stateFiltered;
                    break;
                case ProfessionSelectPriority.Assassin:
                    foreach (Unit unit in stateFiltered)
                    {
                        if (unit.AttributeComp.Prop.Config.profession == CardProfession.CAREER_ASSASSIN)
                        {
                            candidates.Add(unit);
                        }
                    }
                    break;
                case ProfessionSelectPriority.Fighter:
                    foreach (Unit unit in stateFiltered)
                    {
                        if (unit.AttributeComp.Prop.Config.profession == CardProfession.CAREER_FIGHTER)
                        {
                            candidates.Add(unit);
                        }
                    }
                    break;
                case ProfessionSelectPriority.Supporter:
                    foreach (Unit unit in stateFiltered)
                    {
                        if (unit.AttributeComp.Prop.Config.profession == CardProfession.CAREER_SUPPORTER)
                        {
                            candidates.Add(unit);
                        }
                    }
                    break;
            }
            // Same fallback for profession: with no match, the state-filtered list is kept.
            if (candidates.Count == 0)
            {
                candidates = stateFiltered;
            }
            float bestDistance = 0f;
            float distance = 0f;
            float bestHp = 0f;
            float hp = 0f;
            float bestHpPercent = 0f;
            float hpPercent = 0f;
            int count = candidates.Count;
            switch (normalPriority)
            {
                case NormalSelectPriority.Nearest:
                    {
                        // The comparison is strict, so on a tie the earlier candidate wins.
                        // Distances 3, 1, 1 pick the second candidate.
                        bestDistance = float.MaxValue;
                        int candidateCount = candidates.Count;
                        for (int i = 0; i < candidateCount; i++)
                        {
                            distance = AssistTool.CalculateDistance(candidates[i], pos);
                            if (bestDistance > distance)
                            {
                                bestDistance = distance;
                                chosen = candidates[i];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.Farthest:
                    {
                        // The search starts at 0 with a strict comparison. Since CalculateDistance
                        // clamps at 0, if every candidate is touching or overlapping pos, none is
                        // chosen and null is returned.
                        bestDistance = 0f;
                        int candidateCount = candidates.Count;
                        for (int j = 0; j < candidateCount; j++)
                        {
                            distance = AssistTool.CalculateDistance(candidates[j], pos);
                            if (bestDistance < distance)
                            {
                                bestDistance = distance;
                                chosen = candidates[j];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpValueLowest:
                    {
                        // Lowest current HP wins; on a tie the first candidate in list order is
                        // kept.
                        bestHp = float.MaxValue;
                        int candidateCount = candidates.Count;
                        for (int k = 0; k < candidateCount; k++)
                        {
                            hp = candidates[k].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
                            if (hp < bestHp)
                            {
                                bestHp = hp;
                                chosen = candidates[k];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpValueHighest:
                    {
                        // The search starts at 0 with a strict comparison, so a candidate with
                        // CUR_HP of 0 or less is never picked. If all are like that, the result is
                        // null.
                        bestHp = 0f;
                        int candidateCount = candidates.Count;
                        for (int l = 0; l < candidateCount; l++)
                        {
                            hp = candidates[l].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
                            if (hp > bestHp)
                            {
                                bestHp = hp;
                                chosen = candidates[l];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.Random:
                    // The int overload of Random.Range excludes its upper bound, so the index is 0
                    // to Count-1. The fallbacks keep candidates non-empty here.
                    chosen = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                    break;
                case NormalSelectPriority.HpPercentLowest:
                    {
                        // The search starts at 1.1, so a unit at full health (ratio 1.0) can still
                        // be chosen when it is the only candidate. Example: 50/100 = 0.5 and
                        // 80/200 = 0.4 pick the second. With a zero HP_MAX, float division gives
                        // infinity or NaN, and neither passes the comparison.
                        bestHpPercent = 1.1f;
                        int candidateCount = candidates.Count;
                        for (int m = 0; m < candidateCount; m++)
                        {
                            hpPercent = candidates[m].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP) / candidates[m].AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
                            if (hpPercent < bestHpPercent)
                            {
                                bestHpPercent = hpPercent;
                                chosen = candidates[m];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.HpPercentHighest:
                    {
                        // The search starts at 0 with a strict comparison, so units at 0% are
                        // never chosen; if all are at 0%, null is returned.
                        bestHpPercent = 0f;
                        int candidateCount = candidates.Count;
                        for (int n = 0; n < candidateCount; n++)
                        {
                            hpPercent = candidates[n].AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP) / candidates[n].AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
                            if (hpPercent > bestHpPercent)
                            {
                                bestHpPercent = hpPercent;
                                chosen = candidates[n];
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.DebuffMost:
                    {
                        // The comparison is >=, so ties go to the later candidate. With no debuffs
                        // anywhere, the last candidate is chosen, so this case never returns null.
                        int mostDebuffs = 0;
                        foreach (Unit unit in candidates)
                        {
                            int debuffCount = unit.BuffComp.GetDebuffCount();
                            if (debuffCount >= mostDebuffs)
                            {
                                mostDebuffs = debuffCount;
                                chosen = unit;
                            }
                        }
                        break;
                    }
                case NormalSelectPriority.LastAttacker:
                    // Only the filtered candidates are searched. If the owner's last attacker was
                    // filtered out or never recorded, chosen stays null.
                    foreach (Unit unit in candidates)
                    {
                        if (unit.UID == owner.StatistilcalComp.LastAttackerUid)
                        {
                            result = unit;
                            return result;
                        }
                    }
                    break;
            }
            result = chosen;
        }
        return result;
    }

    /// <summary>
    /// Keeps targets whose edge-to-edge gap to owner lies in the closed range [minDistance,
    /// maxDistance], in input order. Example: centres 5 apart with radii 1 and 0.5 give 3.5, which
    /// is kept for the range 3 to 4.
    /// </summary>
    public static List<Unit> GetRolesByDistance(float minDistance, float maxDistance, List<Unit> targets, Unit owner)
    {
        List<Unit> list = new List<Unit>();
        int count = targets.Count;
        int index = 0;
        while (true)
        {
            if (index >= count)
            {
                break;
            }
            Unit unit = targets[index];
            float distance = AssistTool.CalculateDistance(unit, owner);
            if (distance >= minDistance && distance <= maxDistance)
            {
                list.Add(unit);
            }
            index++;
        }
        return list;
    }

    /// <summary>
    /// Same range filter measured to a point; only the unit's own radius is subtracted.
    /// </summary>
    public static List<Unit> GetRolesByDistance(float minDistance, float maxDistance, List<Unit> targets, Vector2 pos)
    {
        List<Unit> list = new List<Unit>();
        int count = targets.Count;
        int index = 0;
        while (true)
        {
            if (index >= count)
            {
                break;
            }
            Unit unit = targets[index];
            float distance = AssistTool.CalculateDistance(unit, pos);
            if (distance >= minDistance && distance <= maxDistance)
            {
                list.Add(unit);
            }
            index++;
        }
        return list;
    }

    /// <summary>
    /// A unit on Left searches right-side units, and any other side searches left-side units.
    /// Enemies marked NotBeTarget or invincible are skipped.
    /// </summary>
    public static Unit GetNearestTarget(Unit unit)
    {
        Unit result = null;
        List<Unit> enemies = (unit.AttributeComp.Prop.Side != UnitSideType.Left) ? UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living) : UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
        List<Unit> targetable = new List<Unit>();
        foreach (Unit enemy in enemies)
        {
            if (!enemy.StateComp.NotBeTarget && !enemy.BuffComp.IsInvincible())
            {
                targetable.Add(enemy);
            }
        }
        // Starts at 999, so a target 999 or more away is never chosen, and null is returned when
        // nothing qualifies.
        float nearestDistance = 999f;
        float distance = 0f;
        foreach (Unit candidate in targetable)
        {
            distance = AssistTool.CalculateDistance(candidate, unit);
            if (nearestDistance > distance)
            {
                nearestDistance = distance;
                result = candidate;
            }
        }
        return result;
    }

    /// <summary>
    /// The centre distance is reduced by both radii and clamped at 0. Example: centres (0,0) and
    /// (4,0) with radii 1 and 1.5 give 4 - 2.5 = 1.5; overlapping units give 0.
    /// </summary>
    public static float CalculateDistance(Unit target1, Unit target2)
    {
        float distance = Vector2.Distance(target1.Get2DPosition(), target2.Get2DPosition());
        distance -= target1.GetRadius();
        distance -= target2.GetRadius();
        if (distance < 0f)
        {
            distance = 0f;
        }
        return distance;
    }

    /// <summary>
    /// The point has no radius, so only target1's radius is subtracted before clamping at 0.
    /// </summary>
    public static float CalculateDistance(Unit target1, Vector2 target2)
    {
        float distance = Vector2.Distance(target1.Get2DPosition(), target2);
        distance -= target1.GetRadius();
        if (distance < 0f)
        {
            distance = 0f;
        }
        return distance;
    }

    /// <summary>
    /// Maps slot names to keys row by row: L_rXc becomes (r-1)*3+c, and R names add 9. Example:
    /// R_2X3 gives 9 + 3 + 3 = 15. GetComponentsInChildren includes the parent itself and, by
    /// default, skips inactive objects. A duplicate slot name makes Dictionary.Add throw. A slot
    /// with no PositionPoint is stored with a null value.
    /// </summary>
    public static Dictionary<int, PositionPoint> FindPositionPoints(Transform parent)
    {
        Dictionary<int, PositionPoint> result = new Dictionary<int, PositionPoint>();
        Transform[] componentsInChildren = parent.GetComponentsInChildren<Transform>();
        int count = componentsInChildren.Length;
        int index = 0;
        while (true)
        {
            if (index < count)
            {
                Transform transform = componentsInChildren[index];
                if (transform != null)
                {
                    switch (transform.name)
                    {
                        case "L_1X1":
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
                index++;
                continue;
            }
            break;
        }
        return result;
    }

    /// <summary>
    /// Keys are the anchor names themselves. A second child with the same anchor name makes Add
    /// throw partway through the scan, leaving a partly filled dictionary in the static field.
    /// </summary>
    public static Dictionary<string, Transform> FindModelAnchors(Transform target)
    {
        AssistTool.result = new Dictionary<string, Transform>();
        AssistTool.CheckAnchor(target);
        return AssistTool.result;
    }

    /// <summary>
    /// Precondition: result must already be set by FindModelAnchors. Like FindPositionPoints, the
    /// scan includes target itself and skips inactive children.
    /// </summary>
    private static void CheckAnchor(Transform target)
    {
        Transform[] componentsInChildren = target.GetComponentsInChildren<Transform>();
        int count = componentsInChildren.Length;
        int index = 0;
        while (true)
        {
            if (index < count)
            {
                Transform transform = componentsInChildren[index];
                switch (transform.name)
                {
                    case "BODY_CENTER":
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
                index++;
                continue;
            }
            break;
        }
    }
}
