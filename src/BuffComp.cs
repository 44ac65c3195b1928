using System.Collections.Generic;

/// <summary>
/// The buffs on a unit. Each Add puts a new buff on (the same id may be on twice); buffs end
/// when their time is over.
/// </summary>
public class BuffComp
{
    // Buff states that restrain the unit (不可控).
    private static readonly List<EnumLibrary.BuffStateType> RestrictiveStates = new List<EnumLibrary.BuffStateType>
    {
        EnumLibrary.BuffStateType.STATE_CANNOT_MOVE, EnumLibrary.BuffStateType.STATE_CANNOT_ALL_ATTACK,
        EnumLibrary.BuffStateType.STATE_CANNOT_PHY_ATTACK, EnumLibrary.BuffStateType.STATE_CNANOT_MAGIC_ATTACK,
        EnumLibrary.BuffStateType.STATE_ATTACK_FRIEND, EnumLibrary.BuffStateType.STATE_DIZZINESS, EnumLibrary.BuffStateType.STATE_FALL,
        EnumLibrary.BuffStateType.STATE_FUKONG, EnumLibrary.BuffStateType.STATE_YINGZHI, EnumLibrary.BuffStateType.STATE_HEX,
        EnumLibrary.BuffStateType.STATE_FEAR,
    };

    private Unit m_Owner;
    private List<Buff> m_Buffs;

    public BuffComp(Unit owner)
    {
        m_Owner = owner;
        m_Buffs = new List<Buff>();
    }

    public List<Buff> Buffs
    {
        get { return m_Buffs; }
    }

    public void Init()
    {
        m_Buffs.Clear();
    }

    public void OnUpdate(float deltaTime)
    {
        foreach (Buff buff in m_Buffs.ToArray())
        {
            buff.Update(deltaTime);
            if (buff.IsEnd)
            {
                Remove(buff);
            }
        }
    }

    public Buff Add(int buffId, int sourceUid, int level, float time)
    {
        Buff buff = new Buff(BuffConfig.dic[buffId], m_Owner, sourceUid, level, time);
        m_Buffs.Add(buff);
        if (RestrictiveStates.Contains((EnumLibrary.BuffStateType)buff.Config.stateType))
        {
            m_Owner.SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenRestrictiveBehaviorByBuff);
        }
        return buff;
    }

    public void Remove(Buff buff)
    {
        if (m_Buffs.Remove(buff))
        {
            buff.End();
        }
    }

    public bool IsHaveDebuff()
    {
        return GetDebuffCount() > 0;
    }

    public int GetDebuffCount()
    {
        return m_Buffs.FindAll(b => b.Config.isDebuff).Count;
    }

    /// <summary>
    /// True while a buff of the given EnumLibrary.BuffStateType is on.
    /// </summary>
    public bool HasState(EnumLibrary.BuffStateType state)
    {
        return m_Buffs.Exists(b => b.Config.stateType == (int)state);
    }

    /// <summary>
    /// True while a buff of the invincible state (STATE_WUDI) is on.
    /// </summary>
    public bool IsInvincible()
    {
        return HasState(EnumLibrary.BuffStateType.STATE_WUDI);
    }
}
