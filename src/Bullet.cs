using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies from the trigger's unit to its target at BulletSpeed (a ParabolaBullet in an arc); on
/// arrival shows the explode effect and runs the skill's hit commands on what its selector picks
/// around the target. A bullet whose target is gone just vanishes; it waits while the battle is paused.
/// </summary>
public class Bullet : MonoBehaviour
{
    private BulletEditorConfigItem m_Config;
    private UnitPropData m_Trigger;
    private Unit m_Target;
    private BaseSkill m_Skill;
    private TargetSelectorConfig m_SelectorConfig;
    private Vector3 m_Pos;
    private float m_Flown;

    public void Init(BulletEditorConfigItem config, UnitPropData trigger, Unit target, BaseSkill skill, TargetSelectorConfig selectorConfig)
    {
        m_Config = config;
        m_Trigger = trigger;
        m_Target = target;
        m_Skill = skill;
        m_SelectorConfig = selectorConfig;
        m_Pos = trigger.Owner.GetPosition();
        transform.position = m_Pos;
    }

    void Update()
    {
        if (BattleApp.Instance.IsPause)
        {
            return;
        }
        if (m_Target == null || m_Target.StateComp.GetDeadState())
        {
            Object.Destroy(gameObject);
            return;
        }
        Vector3 end = m_Target.GetPosition();
        float step = m_Config.BulletSpeed * Time.deltaTime;
        m_Pos = m_Config.BulletSpeed > 0 ? Vector3.MoveTowards(m_Pos, end, step) : end;
        m_Flown += step;
        float left = Vector3.Distance(m_Pos, end);
        Vector3 pos = m_Pos;
        if (m_Config.BulletId == (int)EnumLibrary.BulletEnum.ParabolaBullet && left > 0)
        {
            float t = m_Flown / (m_Flown + left);
            pos.y += (m_Flown + left) * 0.5f * t * (1f - t);
        }
        transform.position = pos;
        if (left <= 0.001f)
        {
            Explode();
        }
    }

    private void Explode()
    {
        if (m_Config.BulletExploreEffect != null && !string.IsNullOrEmpty(m_Config.BulletExploreEffect.EffectName))
        {
            EffectManager.GetInstance().ShowEffect(m_Config.BulletExploreEffect, m_Trigger.Owner, m_Target.UID, null);
        }
        List<Unit> targets = Factory.CreateTargetSelector(m_SelectorConfig.aOEType).Select(m_SelectorConfig, m_Trigger, m_Skill.Config, m_Target);
        foreach (BaseCommand command in CommandLibrary.GetIntance().GetCommandByExcuteTime(m_Skill.Cmds, EnumLibrary.CommandExcuteTime.EXCUTE_HIT))
        {
            command.ExcuteCMD(m_Trigger, targets, m_Skill, m_Config);
        }
        Object.Destroy(gameObject);
    }
}
