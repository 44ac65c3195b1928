/*
 * Runs one battle fighter as a MonoBehaviour on a root object, with the loaded model as its child.
 * Init builds all nine parts before it initialises any of them, so each Init can reach its
 * siblings through this unit. While the unit lives, OnUpdate ticks the parts in a fixed order;
 * once it is dead, OnUpdate only counts time until UnitManager removes it. ReceiveHurt changes
 * CUR_HP on UnitPropData, which calls back OnHpChanged when its Owner is set. OnHpChanged
 * refreshes the bars and may call Dead, which fires kill and teammate triggers and dispatches a
 * DEAD event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter in the battle: sits on the unit's root object with its model as a child, and drives
/// its parts each frame (BattleApp calls OnUpdate while the fight runs).
/// </summary>
public class Unit : MonoBehaviour
{
    /// <summary>
    /// Seconds a dead unit stays on the field before removal; at 60 frames per second that is 90
    /// dead frames.
    /// </summary>
    private const float DeadRemoveTime = 1.5f;

    public AttributeComp AttributeComp;
    public SkillComp SkillComp;
    public AiComp AiComp;
    public SteeringComp SteeringComp;
    public PathingComp PathingComp;
    public StateComp StateComp;
    public AnimationComp AnimationComp;
    public StatistilcalComp StatistilcalComp;
    public BuffComp BuffComp;
    public LifeBar LifeBar;
    public SkillProgressBar SkillProgressBar;

    /// <summary>
    /// Set once in Init; GetModelPosition reads it to place hit numbers and the KO effect.
    /// </summary>
    private GameObject m_Model;
    /// <summary>
    /// The model's child named AoeArea, or null when the model has none; both Show and Hide check
    /// for null.
    /// </summary>
    private GameObject m_AoeArea;
    private UnitLifeState m_LifeState = UnitLifeState.Living;
    /// <summary>
    /// Reset to 0 by Revive, so a revived unit waits the full delay again on its next death.
    /// </summary>
    private float m_DeadTime;

    public int UID
    {
        // Reads AttributeComp, so it is only usable once Init has run.
        get { return AttributeComp.Prop.Uid; }
    }

    public UnitType Type
    {
        get { return AttributeComp.Prop.Type; }
    }

    public UnitLifeState LifeState
    {
        get { return m_LifeState; }
    }

    public GameObject Model
    {
        get { return m_Model; }
    }

    /// <summary>
    /// Loads the model, builds the parts, initialises them once all exist, and gives the unit its
    /// life bar and cast bar.
    /// </summary>
    public void Init(UnitPropData prop, GameObject model)
    {
        // Reparenting and then zeroing the local position puts the model exactly at the root,
        // whose position and facing UnitManager has already set.
        m_Model = model;
        m_Model.transform.parent = transform;
        m_Model.transform.localPosition = Vector3.zero;
        Transform aoe = m_Model.transform.Find("AoeArea");
        if (aoe != null)
        {
            m_AoeArea = aoe.gameObject;
            m_AoeArea.SetActive(false);
        }

        // Every part is constructed first, so any Init below can reach any sibling; Steering,
        // Pathing and Animation are only constructed and get no Init call here.
        AttributeComp = new AttributeComp(this, prop);
        StateComp = new StateComp(this);
        SteeringComp = new SteeringComp(this);
        PathingComp = new PathingComp(this);
        AnimationComp = new AnimationComp(this);
        StatistilcalComp = new StatistilcalComp(this);
        AiComp = new AiComp(this);
        BuffComp = new BuffComp(this);
        SkillComp = new SkillComp(this);

        // AttributeComp goes first; UID, Type and GetRadius all read its Prop.
        AttributeComp.Init();
        StateComp.Init();
        StatistilcalComp.Init();
        AiComp.Init();
        BuffComp.Init();
        SkillComp.Init();

        // LifeBar and SkillProgressBar stay null unless these calls fill them, which is why every
        // later use checks for null.
        BattleUIManager.Instance.CreateLifeBar(this);
        BattleUIManager.Instance.CreateSkillProgressBar(this);
    }

    public void OnUpdate(float deltaTime)
    {
        // A dead unit ticks none of its parts; it only ages toward removal.
        if (m_LifeState == UnitLifeState.Dead)
        {
            m_DeadTime += deltaTime;
            // Past its death time the unit leaves the field unless revived before.
            if (m_DeadTime >= DeadRemoveTime)
            {
                // RemoveUnit destroys this object. This is safe inside the tick because
                // UnitManager.UpdateUnits iterates a copy and skips units already removed.
                UnitManager.GetInstance().RemoveUnit(this);
            }
            return;
        }
        // State and buffs update before the AI decides, the skill and animation follow, and
        // pathing and steering move the body last.
        StateComp.OnUpdate(deltaTime);
        BuffComp.OnUpdate(deltaTime);
        AiComp.OnUpdate(deltaTime);
        SkillComp.OnUpdate(deltaTime);
        AnimationComp.OnUpdate(deltaTime);
        PathingComp.OnUpdate(deltaTime);
        SteeringComp.OnUpdate(deltaTime);
        // A cast ends once its animation has played out (at once for a skill without one).
        BaseSkill skill = AiComp.CurSkill;
        // The Living test still matters here, since a unit can die partway through this tick and
        // Dead has already broken its skill.
        if (skill != null && !AnimationComp.IsPlaying && m_LifeState == UnitLifeState.Living)
        {
            skill.Finish();
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Vector2 Get2DPosition()
    {
        // Drops the height: world x and z become 2D x and y, so (3, 1, -2) gives (3, -2).
        Vector3 position = transform.position;
        return new Vector2(position.x, position.z);
    }

    public Vector3 GetModelPosition()
    {
        return m_Model.transform.position;
    }

    public float GetRadius()
    {
        // Taken from the card row's config, not from the live properties.
        return AttributeComp.Prop.Config.radius;
    }

    public void BreakSkill()
    {
        BaseSkill skill = AiComp.CurSkill;
        if (skill == null)
        {
            return;
        }
        // The animation stops before the skill's own Break runs.
        AnimationComp.Stop();
        // The interruption tip shows only for a hero's active skill; monsters and other skill
        // types are broken without a tip.
        if (Type == UnitType.Hero && skill.Config.type == EnumLibrary.SkillType.SKILL_ACTIVE)
        {
            BattleUIManager.Instance.ShowTipsWhenActiveSkillBeBroke(AttributeComp.Prop);
        }
        // Only a visible cast bar is broken, the same visibility test Resume uses.
        if (SkillProgressBar != null && SkillProgressBar.gameObject.activeSelf)
        {
            SkillProgressBar.Break();
        }
        skill.Break();
    }

    /// <summary>
    /// Called as each animation step of a skill starts: the unit enters its casting state.
    /// </summary>
    public void OnSkillStart(BaseSkill skill)
    {
        // Active skills enter ActiveSkill and every other type enters Attack; OnSkillCast relies
        // on this to tell them apart.
        bool isActive = skill.Config.type == EnumLibrary.SkillType.SKILL_ACTIVE;
        StateComp.ChangeState(isActive ? UnitStateType.ActiveSkill : UnitStateType.Attack);
    }

    /// <summary>
    /// An active skill's first step shows the cast bar for the whole animation.
    /// </summary>
    public void OnSkillCast()
    {
        // Only on step 0, because later steps of the same skill re-enter OnSkillStart, and the bar
        // already spans the whole TotalTime.
        if (StateComp.CurState.State == UnitStateType.ActiveSkill && AnimationComp.CurStep == 0 && SkillProgressBar != null)
        {
            SkillProgressBar.Show(AnimationComp.TotalTime);
        }
    }

    public void ShowAoeArea()
    {
        if (m_AoeArea != null)
        {
            m_AoeArea.SetActive(true);
        }
    }

    public void HideAoeArea()
    {
        if (m_AoeArea != null)
        {
            m_AoeArea.SetActive(false);
        }
    }

    /// <summary>
    /// Receives one hit of a command's hurt broadcast: its damage or cure, who dealt it, and its
    /// action (guard break or stagger).
    /// </summary>
    public void ReceiveHurt(HurtInfo info)
    {
        // Hits and cures on a dead unit are both ignored; Revive is the only way back.
        if (m_LifeState == UnitLifeState.Dead)
        {
            return;
        }
        UnitPropData prop = AttributeComp.Prop;
        if (info.Attacker != null)
        {
            // Recorded before HP changes, so that Dead, reached through the HP change below, finds
            // this hit's attacker as the killer.
            StatistilcalComp.LastAttackerUid = info.Attacker.Uid;
        }
        if (info.Skill != null)
        {
            StatistilcalComp.LastAttackedSkill = info.Skill;
        }
        BattleUIManager ui = BattleUIManager.Instance;
        switch (info.HurtType)
        {
            case HurtType.HURT_NORMAL:
            case HurtType.HURT_CRIT:
                // The triggers run before HP is lowered, so every hurt trigger still sees the unit
                // alive.
                SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenBeforeHurt);
                if (info.Skill != null && info.Skill.type != EnumLibrary.SkillType.SKILL_NORMAL_ATTACK)
                {
                    SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenSkillHurt);
                }
                // Adds the full value even when it exceeds the remaining HP, because clamping
                // happens only in SetBaseProp.
                StatistilcalComp.WhenHurtAccumulatedDmg += info.Value;
                SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenAfterHurt);
                if (info.HurtType == HurtType.HURT_CRIT)
                {
                    // The value is truncated to an int for display only; HP still drops by the
                    // exact float.
                    ui.ShowCrit((int)info.Value, GetModelPosition(), info.Skill != null && info.Skill.type == EnumLibrary.SkillType.SKILL_ACTIVE, prop.InitSide);
                }
                else
                {
                    ui.ShowDamage((int)info.Value, GetModelPosition(), prop.InitSide);
                }
                // The combo counter counts only damage dealt by units that started on the left.
                if (info.Attacker != null && info.Attacker.InitSide == UnitSideType.Left)
                {
                    ui.ShowCombo((int)info.Value);
                }
                // SetBaseProp clamps the result, so 30 HP hit for 50 stores 0. It then calls
                // OnHpChanged, which can kill the unit right here.
                prop.SetBaseProp(UnitPropType.CUR_HP, prop.GetBaseProp(UnitPropType.CUR_HP) - info.Value);
                break;
            case HurtType.HURT_CURE:
                ui.ShowCrue((int)info.Value, GetModelPosition(), false);
                // Capped at HP_MAX; when a unit is already full the value does not change, so
                // OnHpChanged is not called.
                prop.SetBaseProp(UnitPropType.CUR_HP, prop.GetBaseProp(UnitPropType.CUR_HP) + info.Value);
                break;
        }
        // Re-checked because the HP change above may have run Dead, and the Dead state must be the
        // last state change made.
        if (m_LifeState == UnitLifeState.Dead)
        {
            return;
        }
        if (info.ActionType == HurtActionType.ACTION_POFANG)
        {
            StateComp.ChangeState(UnitStateType.PoFang);
        }
        else if (info.ActionType == HurtActionType.ACTION_YINGZHI)
        {
            StateComp.ChangeState(UnitStateType.YingZhi);
        }
    }

    /// <summary>
    /// Called by UnitPropData when current HP changes: the bars and avatar follow it, and at 0
    /// the unit dies.
    /// </summary>
    public void OnHpChanged()
    {
        UnitPropData prop = AttributeComp.Prop;
        float hp = prop.GetRealProp(UnitPropType.CUR_HP);
        if (LifeBar != null)
        {
            LifeBar.Refresh();
        }
        // The avatar receives the HP ratio: 250 of 1000 HP gives 0.25.
        BattleUIManager.Instance.RefreshHP(this, hp / prop.GetRealProp(UnitPropType.HP_MAX));
        // Only the step from alive to zero acts, so a second call at 0 for a dead unit does
        // nothing.
        if (hp <= 0f && m_LifeState == UnitLifeState.Living)
        {
            // A skill fired at 0 HP (e.g. a revive) may still save the unit.
            SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenHpToZero);
            // HP and the life state are read again because a WhenHpToZero skill may have raised HP
            // or revived the unit.
            if (prop.GetRealProp(UnitPropType.CUR_HP) <= 0f && m_LifeState == UnitLifeState.Living)
            {
                Dead();
            }
        }
    }

    /// <summary>
    /// Brings a dead unit back with the given HP (capped at HP_MAX); a living one is only healed
    /// up to it.
    /// </summary>
    public void Revive(float hp)
    {
        UnitPropData prop = AttributeComp.Prop;
        if (m_LifeState == UnitLifeState.Dead)
        {
            // The state flips before HP is set, so the OnHpChanged raised by SetBaseProp sees a
            // living unit.
            m_LifeState = UnitLifeState.Living;
            m_DeadTime = 0f;
            StateComp.Revive();
            BattleApp.Instance.AddBattleLog(prop.Config.name + " revives", BattleLogType.Normal);
        }
        // Only a raise is applied, clamped to HP_MAX. A dead unit at 0 given Revive(200) gets 200
        // HP, but Revive(0) leaves it at 0 while marked Living.
        if (hp > prop.GetRealProp(UnitPropType.CUR_HP))
        {
            prop.SetBaseProp(UnitPropType.CUR_HP, hp);
        }
    }

    private void Dead()
    {
        // The skill is broken while the state is still Living, before the Dead state is entered.
        BreakSkill();
        m_LifeState = UnitLifeState.Dead;
        StateComp.ChangeState(UnitStateType.Dead);
        PathingComp.SetTarget(null);
        HideAoeArea();
        if (LifeBar != null)
        {
            LifeBar.Hide();
        }
        UnitPropData prop = AttributeComp.Prop;
        // The avatar death effect and tip apply only to heroes that started on the left.
        if (prop.InitSide == UnitSideType.Left && prop.Type == UnitType.Hero)
        {
            BattleUIManager.Instance.ShowAvatarDeathEffect(UID);
            BattleUIManager.Instance.ShowTipsWhenDead(prop);
        }
        BattleUIManager.Instance.ShowKO(GetModelPosition());
        BattleApp.Instance.AddBattleLog(prop.Config.name + " dies", BattleLogType.Dead);
        // The killer is searched among units still on the field; if that attacker has already been
        // removed, no trigger fires.
        Unit killer = UnitManager.GetInstance().GetUnitByUID(StatistilcalComp.LastAttackerUid);
        if (killer != null && killer.LifeState == UnitLifeState.Living)
        {
            killer.SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenKillSomeOne);
        }
        // Uses the current Side, not InitSide; this unit is already Dead, so it is left out of the
        // list.
        List<Unit> teammates = prop.Side == UnitSideType.Left ? UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living) : UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
        foreach (Unit teammate in teammates)
        {
            teammate.SkillComp.TriggerSkills(EnumLibrary.SkillTriggerType.WhenTeammateDead);
        }
        UnitEvent e = new UnitEvent(UnitEvent.DEAD);
        e.TriggerUid = UID;
        LEventManager.GetInstance().DispatchEvent(e);
    }

    public void Pause()
    {
        if (LifeBar != null)
        {
            LifeBar.Pause();
        }
        if (SkillProgressBar != null)
        {
            SkillProgressBar.Pause();
        }
    }

    public void Resume()
    {
        if (LifeBar != null)
        {
            LifeBar.Resume();
        }
        // Pause covers any existing cast bar, but Resume restarts only a visible one.
        if (SkillProgressBar != null && SkillProgressBar.gameObject.activeSelf)
        {
            SkillProgressBar.Resume();
        }
    }

    public void Destroy()
    {
        AiComp.Destroy();
        // Clearing Owner stops the data, which UnitManager keeps, from calling back into this
        // destroyed unit.
        AttributeComp.Prop.Owner = null;
        if (LifeBar != null)
        {
            LifeBar.Destroy();
        }
        Object.Destroy(gameObject);
    }
}
