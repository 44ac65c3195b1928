/*
 * Turns skill configuration into live battle objects, with static methods and no state of its own.
 * CreateSkillTrigger maps a trigger type to its condition class and passes skill and content
 * through unchanged. CreateTargetSelector wraps an AOE type number. CreateBullet makes the bullet
 * object and hands it the shooter, target, skill and selector config. CreateAttachSkillTrigger
 * schedules one-shot timers on BattleApp's TimerMgr that re-run a skill the owner already has.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds skill triggers, target selectors, bullets and attached skill triggers.
/// </summary>
public class Factory
{
    public static SkillTrigger CreateSkillTrigger(EnumLibrary.SkillTriggerType type, string content, BaseSkill skill)
    {
        switch (type)
        {
            case EnumLibrary.SkillTriggerType.WhenAfterHurt: return new WhenAfterHurtTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenBorn: return new WhenBornTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenEdgeDead: return new WhenEdgeDeadTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenHpDown: return new WhenHpDownTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenNormalAttack: return new WhenNormalAttackTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenBeConvergingAttack: return new WhenBeConvergingAttackTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenFriendSideHaveDebuff: return new WhenFriendSideHaveDebuffTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenBeforeHurt: return new WhenBeforeHurtTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenRestrictiveBehaviorByBuff: return new WhenRestrictiveBehaviorByBuffTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenKillSomeOne: return new WhenKillSomeOneTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenEnterSomeState: return new WhenEnterSomeStateTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenHpToZero: return new WhenHpToZeroTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenEnemyCountMoreThanSomeValue: return new WhenEnemyCountMoreThanSomeValueTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenExitSomeState: return new WhenExitSomeStateTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenSkillHurt: return new WhenSkillHurtTrigger(skill, content);
            case EnumLibrary.SkillTriggerType.WhenTeammateDead: return new WhenTeammateDead(skill, content);
            // WhenClick, WhenSomeOneInRange and WhenSkillActived have no condition of their own.
            default: return new SkillTrigger(skill, content);
        }
    }

    public static TargetSelector CreateTargetSelector(int aOEType)
    {
        return new TargetSelector(aOEType);
    }

    /// <summary>
    /// A bullet from the trigger's unit to the target; on arrival it hits what selectorConfig picks
    /// around the target.
    /// </summary>
    public static Bullet CreateBullet(BulletEditorConfigItem config, UnitPropData trigger, Unit target, BaseSkill skill, TargetSelectorConfig selectorConfig)
    {
        // With no BulletResName, or a request that returns null, the bullet falls back to an empty
        // GameObject named "Bullet".
        GameObject prefab = string.IsNullOrEmpty(config.BulletResName) ? null : ResManager.GetInstance().ReqBattleEffect(config.BulletResName);
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("Bullet");
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.Init(config, trigger, target, skill, selectorConfig);
        return bullet;
    }

    /// <summary>
    /// Fires the owner's skill skillId count times at once, or with count 0 every interval seconds
    /// within lastTime, at the given level.
    /// </summary>
    public static void CreateAttachSkillTrigger(int skillId, Unit owner, float lastTime, int count, float interval, int level)
    {
        BaseSkill skill = owner.SkillComp.GetSkillById(skillId);
        // An owner without this skill id gets no timers at all.
        if (skill == null) return;
        // Examples: count 3 gives 3 firings; count 0, lastTime 5, interval 2 gives (int)2.5 = 2
        // firings; count 0 with interval 0 gives none.
        int times = count > 0 ? count : (interval > 0 ? (int)(lastTime / interval) : 0);
        for (int i = 0; i < times; i++)
        {
            NormlTimerEvent timerEvent = new NormlTimerEvent();
            timerEvent.CallbackEvent = () =>
            {
                // This is checked when each timer fires, not when it is scheduled, so a dead owner
                // skips that firing and later timers check again.
                if (owner == null || owner.StateComp.GetDeadState()) return;
                // The skill object is the owner's own, so it keeps this level after the firing.
                skill.SkillLevel = level;
                // Targets are searched again at every firing, so they follow where units stand at
                // that moment.
                skill.FindTargetsBySkill();
                skill.Execute();
            };
            // With count set, every firing uses delay 0; otherwise firing i waits (i+1)*interval,
            // so interval 2 fires at 2 s and 4 s.
            BattleApp.Instance.TimerMgr.AddTimer(count > 0 ? 0f : (i + 1) * interval, timerEvent, TimerType.Once);
        }
    }
}
