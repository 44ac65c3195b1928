/// <summary>
/// Holds the unit's property data; Init fills the base values from its config and starts it at
/// full health.
/// </summary>
public class AttributeComp
{
    private Unit m_Owner;
    private UnitPropData m_Prop;

    public AttributeComp(Unit owner, UnitPropData prop)
    {
        m_Owner = owner;
        m_Prop = prop;
    }

    public UnitPropData Prop
    {
        get { return m_Prop; }
    }

    public void Init()
    {
        foreach (UnitPropType type in EnumLibrary.BasePropList)
        {
            float value;
            if (m_Prop.Config.props != null && m_Prop.Config.props.TryGetValue(type, out value))
            {
                m_Prop.SetBaseProp(type, value);
            }
        }
        m_Prop.SetBaseProp(UnitPropType.CUR_HP, m_Prop.GetRealProp(UnitPropType.HP_MAX));
        m_Prop.Owner = m_Owner;
    }
}
