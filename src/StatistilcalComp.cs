/// <summary>
/// A unit's battle record; BattleStatisticalManager keeps it by uid after the unit is gone.
/// </summary>
public class StatistilcalComp
{
    private Unit m_Owner;

    public int LastAttackerUid;
    public SkillConfig LastAttackedSkill;
    public int NorAtkCount;
    public int SkillTriggerCount;
    public float WhenHurtAccumulatedDmg;

    public StatistilcalComp(Unit owner)
    {
        m_Owner = owner;
    }

    public void Init()
    {
        BattleStatisticalManager.GetInstance().Register(m_Owner.UID, this);
    }
}
