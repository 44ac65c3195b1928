using System.Collections.Generic;

/// <summary>
/// A unit's data: its configs, side, type and property values. It outlives the unit's object, so
/// UnitManager.GetData still answers for a dead unit.
/// </summary>
public class UnitPropData
{
    public UnitConfig Config;
    public RoleCardInfo CardInfo;
    public int Uid;
    public UnitSideType Side;
    public UnitSideType InitSide;
    public UnitType Type;
    public Unit Owner;

    private Dictionary<UnitPropType, float> m_BaseProps = new Dictionary<UnitPropType, float>();

    public float GetBaseProp(UnitPropType type)
    {
        float value;
        m_BaseProps.TryGetValue(type, out value);
        return value;
    }

    /// <summary>
    /// Current HP is kept within 0..HP_MAX; a change of it refreshes the owner's bars and kills
    /// the owner at 0.
    /// </summary>
    public void SetBaseProp(UnitPropType type, float value)
    {
        if (type == UnitPropType.CUR_HP)
        {
            float old = GetBaseProp(type);
            value = UnityEngine.Mathf.Clamp(value, 0f, GetRealProp(UnitPropType.HP_MAX));
            m_BaseProps[type] = value;
            if (Owner != null && old != value)
            {
                Owner.OnHpChanged();
            }
            return;
        }
        m_BaseProps[type] = value;
    }

    /// <summary>
    /// The value in effect: the base value, with a negative one read as 0.
    /// </summary>
    public float GetRealProp(UnitPropType type)
    {
        return UnityEngine.Mathf.Max(0f, GetBaseProp(type));
    }
}
