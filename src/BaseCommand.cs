using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A command built by CommandLibrary from one operation row. Its own work is the row's property
/// change: Type 1 changes ChangeProperty by Calculate at once, Type 2 puts the row's buff on the
/// targets, which makes the change for its time; Type 0 leaves all work to the subclass.
/// </summary>
public class BaseCommand
{
    public int Cid;
    public int OPid;
    public OperationDataConfigItem OPerationData;
    public BuffConfig BuffInfo;
    /// <summary>
    /// Index among the skill's commands of one execute time (matches the bullet config order).
    /// </summary>
    public int CommandIndex;
    public int CommandLevel = 1;

    public UnitPropType CalPropType
    {
        get { return (UnitPropType)OPerationData.ChangeProperty; }
    }

    public SkillAndBuffPropType SkillProp
    {
        get { return (SkillAndBuffPropType)OPerationData.ChangeProperty; }
    }

    /// <summary>
    /// Params[0] is the skill id (bullet-less steps), the skill (bullet steps) or the SkillConfig
    /// (before the fight); the rest is the bullet config and step flags.
    /// </summary>
    public void ExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
    {
        OnExcuteCMD(Trigger, Targets, Params);
    }

    protected virtual void OnExcuteCMD(UnitPropData Trigger, List<Unit> Targets, params object[] Params)
    {
        if (Targets == null) return;
        SkillConfig skill = GetSkillConfig(Trigger, Params);
        foreach (Unit target in Targets.ToArray())
        {
            if (OPerationData.Type == (int)EnumLibrary.CMDRunType.CMD_IMEDIA)
            {
                ChangeProperty(Trigger, target, (float)Calculate(target.UID, Trigger), skill);
            }
            else if (OPerationData.Type == (int)EnumLibrary.CMDRunType.CMD_BUFF)
            {
                float time = string.IsNullOrEmpty(OPerationData.LastTime) ? BuffInfo.lastTime : float.Parse(OPerationData.LastTime);
                target.BuffComp.Add(BuffInfo.id, Trigger.Uid, CommandLevel, time);
            }
        }
    }

    /// <summary>
    /// The change of ChangeProperty on the target (Params[0]: the trigger's UnitPropData). CUR_HP:
    /// minus (Parameter1 x the trigger's ATK_PHY + Parameter2), so positive values hurt; other
    /// properties: Parameter1 + Parameter2 x the target's base value. A buff row (Type 2) holds the
    /// buff id in Parameter1, which then counts 0.
    /// </summary>
    public virtual object Calculate(int TargetId, params object[] Params)
    {
        float flat = OPerationData.Type == (int)EnumLibrary.CMDRunType.CMD_BUFF ? 0f : OPerationData.Parameter1;
        if (CalPropType == UnitPropType.CUR_HP)
        {
            UnitPropData attacker = Params.Length > 0 ? Params[0] as UnitPropData : null;
            float atk = attacker != null ? attacker.GetRealProp(UnitPropType.ATK_PHY) : 0f;
            return -(flat * atk + OPerationData.Parameter2);
        }
        Unit target = UnitManager.GetInstance().GetUnitByUID(TargetId);
        return flat + OPerationData.Parameter2 * target.AttributeComp.Prop.GetBaseProp(CalPropType);
    }

    /// <summary>
    /// Applies a change of ChangeProperty: CUR_HP as a hurt (or cure) the target receives, any
    /// other property on the target's base value. A hurt is none on an immune target (shown as
    /// immune), else follows Hurt and is split evenly among the living units of the target's side
    /// that share hurt with it (STATE_HURT_AVRAGE).
    /// </summary>
    public void ChangeProperty(UnitPropData Trigger, Unit target, float value, SkillConfig skill)
    {
        if (CalPropType == UnitPropType.CUR_HP)
        {
            HurtType type = value < 0 ? HurtType.HURT_NORMAL : HurtType.HURT_CURE;
            float hurt = Mathf.Abs(value);
            List<Unit> targets = new List<Unit> { target };
            if (type == HurtType.HURT_NORMAL)
            {
                BuffComp buffs = target.BuffComp;
                EnumLibrary.BuffStateType immunity = skill != null && skill.type == EnumLibrary.SkillType.SKILL_NORMAL_ATTACK ? EnumLibrary.BuffStateType.STATE_IMMUNITY_PHY_HURT : EnumLibrary.BuffStateType.STATE_IMMUNITY_MAGIC_HURT;
                if (buffs.IsInvincible() || skill != null && buffs.HasState(immunity))
                {
                    BattleUIManager.Instance.ShowImmune(target.GetModelPosition());
                    return;
                }
                hurt = Hurt(Trigger, target.AttributeComp.Prop, hurt, ref type);
                if (buffs.HasState(EnumLibrary.BuffStateType.STATE_HURT_AVRAGE))
                {
                    UnitManager manager = UnitManager.GetInstance();
                    List<Unit> side = target.AttributeComp.Prop.Side == UnitSideType.Left ? manager.GetLeftUnitsByLifeState(UnitLifeState.Living) : manager.GetRightUnitsByLifeState(UnitLifeState.Living);
                    targets = side.FindAll(u => u.BuffComp.HasState(EnumLibrary.BuffStateType.STATE_HURT_AVRAGE));
                }
            }
            List<HurtInfo> hurtInfos = new List<HurtInfo>();
            foreach (Unit unit in targets)
            {
                HurtInfo hurtInfo = new HurtInfo();
                hurtInfo.Attacker = Trigger;
                hurtInfo.Target = unit;
                hurtInfo.HurtType = type;
                hurtInfo.Value = hurt / targets.Count;
                hurtInfo.Skill = skill;
                hurtInfos.Add(hurtInfo);
            }
            BroatcastHurtInfo(hurtInfos);
        }
        else
        {
            UnitPropData prop = target.AttributeComp.Prop;
            prop.SetBaseProp(CalPropType, prop.GetBaseProp(CalPropType) + value);
        }
    }

    /// <summary>
    /// A hurt after the attacker's crit (CRI_RATE_PHY chance, times CRI_FACTOR_PHY) and career
    /// restraint (RESTRAIN_EXTRA_HURT plus RESTRAIN_EXTRA_HURT_PERCENT of it on a RESTRAIN_CAREER
    /// target), then the target's DECREASE_HURT_PERCENT and block (BLOCK_RATE chance to block
    /// BLOCK_HURT_PERCENT of it, at most BLOCK_MAX_DAMAGE).
    /// </summary>
    private static float Hurt(UnitPropData attacker, UnitPropData target, float hurt, ref HurtType type)
    {
        if (Random.value < attacker.GetRealProp(UnitPropType.CRI_RATE_PHY))
        {
            type = HurtType.HURT_CRIT;
            hurt *= attacker.GetRealProp(UnitPropType.CRI_FACTOR_PHY);
        }
        if ((int)attacker.GetRealProp(UnitPropType.RESTRAIN_CAREER) == (int)target.Config.profession)
        {
            hurt += attacker.GetRealProp(UnitPropType.RESTRAIN_EXTRA_HURT) + hurt * attacker.GetRealProp(UnitPropType.RESTRAIN_EXTRA_HURT_PERCENT);
        }
        hurt *= 1 - target.GetRealProp(UnitPropType.DECREASE_HURT_PERCENT);
        if (Random.value < target.GetRealProp(UnitPropType.BLOCK_RATE))
        {
            hurt -= Mathf.Min(hurt * target.GetRealProp(UnitPropType.BLOCK_HURT_PERCENT), target.GetRealProp(UnitPropType.BLOCK_MAX_DAMAGE));
        }
        return hurt;
    }

    protected void BroatcastHurtInfo(List<HurtInfo> hurtInfos)
    {
        foreach (HurtInfo hurtInfo in hurtInfos)
        {
            if (hurtInfo.Target != null)
            {
                hurtInfo.Target.ReceiveHurt(hurtInfo);
            }
        }
    }

    private static SkillConfig GetSkillConfig(UnitPropData Trigger, object[] Params)
    {
        if (Params.Length == 0) return null;
        if (Params[0] is BaseSkill) return ((BaseSkill)Params[0]).Config;
        if (Params[0] is int && Trigger != null && Trigger.Owner != null)
        {
            BaseSkill skill = Trigger.Owner.SkillComp.GetSkillById((int)Params[0]);
            return skill != null ? skill.Config : null;
        }
        return Params[0] as SkillConfig;
    }

    public virtual void Dispose()
    {
        OPerationData = null;
        BuffInfo = null;
    }
}
