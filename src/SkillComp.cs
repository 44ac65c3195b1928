using System.Collections.Generic;

/// <summary>
/// A unit's skills: built from its config's skill ids, their cooldowns run each frame, and the
/// skills whose trigger is a standing condition fire by themselves when the unit may cast.
/// </summary>
public class SkillComp
{
    private Unit m_Owner;
    private List<BaseSkill> m_Skills;
    private BaseSkill m_ActiveSkill;
    private bool m_WasActive;
    private bool m_Releasing;
    private bool m_Born;

    public SkillComp(Unit owner)
    {
        m_Owner = owner;
        m_Skills = new List<BaseSkill>();
    }

    /// <summary>
    /// Active skills and normal attacks are NormalSkills (their cast puts the unit in its casting
    /// state); the others are BaseSkills. Then each skill's EXCUTE_START_BEFORE commands run on the unit.
    /// </summary>
    public void Init()
    {
        foreach (int id in m_Owner.AttributeComp.Prop.Config.skillIds)
        {
            SkillConfig config = SkillConfig.dic[id].Clone();
            BaseSkill skill;
            if (config.type == EnumLibrary.SkillType.SKILL_ACTIVE || config.type == EnumLibrary.SkillType.SKILL_NORMAL_ATTACK)
            {
                skill = new NormalSkill(config, m_Owner);
            }
            else
            {
                skill = new BaseSkill(config, m_Owner);
            }
            if (config.type == EnumLibrary.SkillType.SKILL_ACTIVE && m_ActiveSkill == null)
            {
                m_ActiveSkill = skill;
            }
            m_Skills.Add(skill);
        }
        List<Unit> self = new List<Unit> { m_Owner };
        foreach (BaseSkill skill in m_Skills)
        {
            foreach (BaseCommand cmd in CommandLibrary.GetIntance().GetCommandByExcuteTime(skill.Cmds, EnumLibrary.CommandExcuteTime.EXCUTE_START_BEFORE))
            {
                cmd.ExcuteCMD(m_Owner.AttributeComp.Prop, self, skill.Config);
            }
        }
    }

    public void OnUpdate(float deltaTime)
    {
        foreach (BaseSkill skill in m_Skills)
        {
            skill.UpdateX();
        }
        UpdateActiveSkill();
        if (!m_Born)
        {
            m_Born = true;
            TriggerSkills(EnumLibrary.SkillTriggerType.WhenBorn);
        }
        bool manual = m_Owner.AttributeComp.Prop.Side == UnitSideType.Left && !BattleApp.Instance.IsAutoBattle;
        foreach (BaseSkill skill in m_Skills)
        {
            switch (skill.Config.triggerType)
            {
                case EnumLibrary.SkillTriggerType.WhenClick:
                    if (!manual) Fire(skill);
                    break;
                case EnumLibrary.SkillTriggerType.WhenSomeOneInRange:
                case EnumLibrary.SkillTriggerType.WhenSkillActived:
                case EnumLibrary.SkillTriggerType.WhenHpDown:
                case EnumLibrary.SkillTriggerType.WhenFriendSideHaveDebuff:
                case EnumLibrary.SkillTriggerType.WhenEnemyCountMoreThanSomeValue:
                    Fire(skill);
                    break;
            }
        }
    }

    /// <summary>
    /// The avatar's SP gauge follows the active skill's cooldown; ENG_FULL when it becomes ready,
    /// ACTIVE_SKILL_RELEASE_COMPLETED once the unit no longer casts the active skill it fired.
    /// </summary>
    private void UpdateActiveSkill()
    {
        if (m_ActiveSkill == null) return;
        float length = m_ActiveSkill.Config.cdTimeLength;
        if (BattleUIManager.Instance != null)
        {
            BattleUIManager.Instance.RefreshSP(m_Owner, length > 0 ? m_ActiveSkill.CurCD / length : 1f);
        }
        if (m_ActiveSkill.IsActive && !m_WasActive)
        {
            Dispatch(SkillEvent.ENG_FULL);
        }
        m_WasActive = m_ActiveSkill.IsActive;
        if (m_Releasing && m_Owner.AiComp.CurSkill != m_ActiveSkill)
        {
            m_Releasing = false;
            Dispatch(SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED);
        }
    }

    private void Dispatch(string eventType)
    {
        SkillEvent e = new SkillEvent(eventType);
        e.TriggerUid = m_Owner.UID;
        LEventManager.GetInstance().DispatchEvent(e);
    }

    /// <summary>
    /// Fires every skill of that trigger type that is ready (pas go to the trigger's check), even
    /// while the unit casts or is under control: the new skill cuts short the cast in progress.
    /// </summary>
    public void TriggerSkills(EnumLibrary.SkillTriggerType type, params object[] pas)
    {
        foreach (BaseSkill skill in m_Skills.ToArray())
        {
            if (skill.Config.triggerType == type)
            {
                Fire(skill, true, pas);
            }
        }
    }

    /// <summary>
    /// A tap on the hero's avatar: a normal attack being cast gives way; a skill still cooling
    /// down or without a target shows its tip.
    /// </summary>
    public void TriggerActiveSkill()
    {
        if (m_ActiveSkill == null || m_Owner.StateComp.GetDeadState()) return;
        UnitPropData prop = m_Owner.AttributeComp.Prop;
        bool hero = m_Owner.Type == UnitType.Hero && BattleUIManager.Instance != null;
        if (!m_ActiveSkill.IsActive)
        {
            if (hero) BattleUIManager.Instance.ShowTipsWhenActiveSkillCDing(prop);
            return;
        }
        BaseSkill cur = m_Owner.AiComp.CurSkill;
        if (cur != null && cur.Config.type == EnumLibrary.SkillType.SKILL_NORMAL_ATTACK)
        {
            m_Owner.BreakSkill();
        }
        if (Fire(m_ActiveSkill) == 4 && hero)
        {
            BattleUIManager.Instance.ShowTipsWhenMissingTarget(prop);
        }
    }

    /// <summary>
    /// Check's code (1 fired); 0 when the skill is not ready or the unit may not cast it now (an
    /// event-raised skill need not wait for that). The skill's EXCUTE_SKILL_BEFORE commands run on
    /// the unit itself as it fires.
    /// </summary>
    private int Fire(BaseSkill skill, bool byEvent = false, params object[] pas)
    {
        if (!skill.IsActive || m_Owner.StateComp.GetDeadState() || !byEvent && !m_Owner.AiComp.CanTriggerSkill(skill)) return 0;
        if (skill.Config.type == EnumLibrary.SkillType.SKILL_NORMAL_ATTACK)
        {
            // A WhenNormalAttack skill that fires takes this attack's place.
            foreach (BaseSkill other in m_Skills)
            {
                if (other.Config.triggerType == EnumLibrary.SkillTriggerType.WhenNormalAttack && Fire(other) == 1) return 0;
            }
        }
        int result = skill.Check(pas);
        if (result != 1) return result;
        if (!skill.Config.directivity)
        {
            skill.FindTargetsBySkill();
        }
        skill.CurCD = 0;
        List<Unit> self = new List<Unit> { m_Owner };
        foreach (BaseCommand cmd in CommandLibrary.GetIntance().GetCommandByExcuteTime(skill.Cmds, EnumLibrary.CommandExcuteTime.EXCUTE_SKILL_BEFORE))
        {
            cmd.ExcuteCMD(m_Owner.AttributeComp.Prop, self, skill.Config.id);
        }
        if (skill == m_ActiveSkill)
        {
            m_Releasing = true;
        }
        skill.Execute();
        return 1;
    }

    public BaseSkill GetSkillById(int id)
    {
        return m_Skills.Find(s => s.Config.id == id);
    }

    public BaseSkill GetActiveSkill()
    {
        return m_ActiveSkill;
    }

    /// <summary>
    /// A new attack round: the normal attacks are ready at once.
    /// </summary>
    public void EnterAttackRound()
    {
        foreach (BaseSkill skill in m_Skills)
        {
            if (skill.Config.type == EnumLibrary.SkillType.SKILL_NORMAL_ATTACK)
            {
                skill.CurCD = skill.Config.cdTimeLength;
            }
        }
    }
}
