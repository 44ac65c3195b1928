/*
 * Runs a battle unit's skill from cooldown to effect, plus the trigger conditions that gate it.
 * Init loads the skill's trigger, two target selectors, a cloned growth record with its commands,
 * and the editor timeline of bullets, effects and shakes. Each frame UpdateX advances the
 * cooldown. Check asks the SkillTrigger subclass and, for directed skills, the skill selector
 * whether the skill may fire. Execute counts the cast, runs a configured chained skill, then
 * either plays the animation, whose callbacks run ExecuteCmd, ExecuteEffect and ExecuteShake at
 * matching times, or runs them once at time zero; Break or Finish end the cast.
 */
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Subclasses extend behaviour through the virtual hooks (Init, Check, UpdateX, OnExecute,
/// ExecuteCmd, ExecuteEffect, ExecuteShake, the animation callbacks and Break), while Finish and
/// Destroy are fixed.
/// </summary>
public class BaseSkill
{
    /// <summary>
    /// Table row for this skill: cooldown length, trigger limit, selector ids, timeline id and the
    /// targeting flags are read from it.
    /// </summary>
    protected SkillConfig m_Config;
    /// <summary>
    /// Casting unit; its components supply properties, AI target filtering, facing, statistics and
    /// animation playback.
    /// </summary>
    protected Unit m_Owner;
    /// <summary>
    /// 技能的目标有可能是触发技能的目标 也有可能是技能命令的目标
    /// m_Targets 保存 技能命令的目标 由于技能的基础数据包括技能数据和命令数据 所以直接在技能下通过命令数据配表找到
    /// 技能数据和命令数据的配置结构是由 ： 读配置配表---》命令父类----》命令子类    所以需要保存在技能中
    /// </summary>
    protected List<Unit> m_Targets;
    /// <summary>
    /// skill trigger count
    /// </summary>
    protected short m_TriggerCount;
    /// <summary>
    /// store for effect
    /// </summary>
    protected List<ModelEffect> m_Effects;
    /// <summary>
    /// Skill Trigger
    /// </summary>
    protected SkillTrigger m_Trigger;
    /// <summary>
    /// targetSelect config for skill
    /// </summary>
    protected TargetSelectorConfig m_SkillSelectorConfig;
    /// <summary>
    /// targetSelect config for command
    /// </summary>
    protected TargetSelectorConfig m_CmdSelectorConfig;
    /// <summary>
    /// targetSelector for skill
    /// </summary>
    protected TargetSelector m_SkillSelector;
    /// <summary>
    /// targetSelector for command
    /// </summary>
    protected TargetSelector m_CmdSelector;

    /// <summary>
    /// 升级技能之后,保存技能的成长数据,技能及命令的数值由 配表 + 成长数据
    /// </summary>
    public CardSkillInfo SkillGrowInfo;

    /* IsActive 是否会触发CD时间 */
    protected bool m_IsActive;
    /* IsReviveSkill*/
    protected bool m_IsReviveSkill;
    /// <summary>
    /// 是否最后一次大招
    /// </summary>
    private bool m_IsLastSkill;
    /* CurCD 冷却间隔时间 */
    protected float m_CurCD;

    /// <summary>
    /// skill triggerCount limit
    /// </summary>
    protected bool m_IsTriggerCountLimit;
    //动画编辑器数据,为了保证准确性,每次其实都从模型编辑器的Config 中直接取值
    protected SkillEditorProtocol m_SkillEditorConfig;
    //技能中子弹随着动画添加 ,避免技能的多个命令对于子弹数据冗余 ,直接在技能中添加了子弹数据
    protected List<BulletEditorConfigItem> m_BulletConfigs;
    //技能中震动的添加,避免技能的多个命令对于震动数据的冗余 直接在技能中添加了震动数据
    protected List<ShakeEditorConfigItem> m_ShakeConfigs;
    //当前技能播放到哪一个动画阶段
    protected byte m_CurAnimationStep;
    //技能中含多个 命令 ,也是命令执行和添加的顺序
    protected List<BaseCommand> m_Cmds;
    /// <summary>
    /// 技能后执行的命令(只包括技能表配置的技能后执行命令)
    /// </summary>
    protected List<BaseCommand> m_SkillAfterCMDs;

    /// <summary>
    /// 命令索引 与Bullet表内的CommandIndex 对应
    /// </summary>
    public short CommandIndex = 0;

    /// <summary>
    /// 构造函数中 skillconfig 保存的是技能的配表数据 父类包含了的子类的数据
    /// 初始化函数 保存的是技能命令的进度数据 包含技能子类的进度数据
    /// 总构造= 技能/命令配表 + 技能/命令进度数据
    /// </summary>
    /// <param name="conf"></param>
    /// <param name="owner"></param>
    public BaseSkill(SkillConfig conf, Unit owner)
    {
        m_Config = conf;

        m_Owner = owner;
        // Init runs from this base constructor, so a subclass override executes before that
        // subclass's constructor body; it needs m_Config and m_Owner assigned just above, because
        // it reads the owner's card info by skill id.
        Init();
    }

    /// <summary>
    /// Default only until Init copies the level from the growth record; Destroy sets it back to 1.
    /// </summary>
    private int _SkillLevel = 1;
    /// <summary>
    /// 技能等级,顺便刷新进度表
    /// </summary>
    public int SkillLevel
    {
        get { return _SkillLevel; }
        set
        {
            _SkillLevel = value;
            // Without a growth record only the number changes; with one, the level and the owner's
            // current card info are pushed in before UpdateCommandLevel recomputes the command
            // values.
            if (SkillGrowInfo != null)
            {
                SkillGrowInfo.SkillLevel = _SkillLevel;
                SkillGrowInfo.SkillOwner = m_Owner.AttributeComp.Prop.CardInfo;
                SkillGrowInfo.UpdateCommandLevel();
            }
        }
    }

    /// <summary>
    /// Drops references and disposes each command; Check, Execute and the callbacks dereference the
    /// fields nulled here, so the skill cannot be used afterwards.
    /// </summary>
    public void Destroy()
    {
        m_Config = null;
        m_Owner = null;
        if (m_Targets != null)
        {
            m_Targets.Clear();
            m_Targets = null;
        }
        m_Effects.Clear();
        m_Effects = null;
        m_SkillAfterCMDs.Clear();
        m_SkillAfterCMDs = null;
        // The trigger is destroyed before being dropped so it also clears its parsed config and
        // its back reference to this skill.
        if (m_Trigger != null) { m_Trigger.Destroy(); m_Trigger = null; }
        m_SkillSelector = null;
        m_SkillSelectorConfig = null;
        m_CmdSelectorConfig = null;
        m_SkillEditorConfig = null;
        m_BulletConfigs = null;
        m_ShakeConfigs = null;
        if (m_Cmds != null)
        {
            // The commands are the list taken from the growth record in Init; each one is disposed
            // before the list is dropped.
            foreach (BaseCommand command in m_Cmds)
            {
                command.Dispose();
            }
        }
        m_Cmds = null;
        SkillGrowInfo = null;
        _SkillLevel = 1;
    }

    public bool IsLastSkill
    {
        get { return m_IsLastSkill; }
    }
    public bool IsReviveSkill
    {
        get { return m_IsReviveSkill; }
    }

    public SkillEditorProtocol SkillEditorConfig
    {
        get { return m_SkillEditorConfig; }
    }

    public List<BaseCommand> Cmds
    {
        get { return m_Cmds; }
    }
    public List<BaseCommand> SkillAfterCMDs
    {
        get { return m_SkillAfterCMDs; }
    }

    /// <summary>
    /// Setting the count enforces the configured limit: with triggerCount 3, the third OnExecute
    /// makes the count 3, which sets the limit flag and clears IsActive; from then on CurCD and
    /// UpdateX ignore all changes, so the skill stays inactive. A limit of 0 never locks.
    /// </summary>
    protected virtual short TriggerCount
    {
        get
        {
            return m_TriggerCount;
        }
        set
        {
            m_TriggerCount = value;
            //最大触发数为0,不限制
            if (m_Config.triggerCount != 0 && m_TriggerCount >= m_Config.triggerCount)
            {
                m_IsTriggerCountLimit = true;
                m_IsActive = false;
            }
        }
    }

    /// <summary>
    /// Cooldown progress counting up toward cdTimeLength, not time remaining. The setter clamps to
    /// 0..cdTimeLength and marks the skill active only at the top: with cdTimeLength 5, 4.9 plus a
    /// 0.2 frame gives 5.1, stored as 5 and active; any lower value leaves it inactive. Once the
    /// trigger limit is hit, writes are dropped.
    /// </summary>
    public virtual float CurCD
    {
        get
        {
            return m_CurCD;
        }
        set
        {
            if (m_IsTriggerCountLimit) return;
            m_CurCD = value;
            if (m_CurCD < 0f) m_CurCD = 0f;
            if (m_CurCD >= m_Config.cdTimeLength)
            {
                m_CurCD = m_Config.cdTimeLength;
                m_IsActive = true;
            }
            else
            {
                m_IsActive = false;
            }
        }
    }

    /// <summary>
    /// 获取技能的扩展
    /// </summary>
    public Dictionary<string, string> ExtConfigs
    {
        get { return m_Config.extConfigs; }
    }

    /// <summary>
    /// True when the cooldown is full; set by CurCD and cleared by TriggerCount at the limit. Check
    /// does not read it.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
    }

    public SkillConfig Config
    {
        get
        {
            return m_Config;
        }
    }

    public Unit Owner
    {
        get
        {
            return m_Owner;
        }
    }

    /// <summary>
    /// 根据百分比直接改变技能的冷却值
    /// </summary>
    /// <param name="percent"></param>
    public void ChangeCdByPercent(float percent)
    {
        // Adds a share of the full cooldown through the clamping setter: with cdTimeLength 10 and
        // percent 0.3, progress rises by 3; a negative percent pushes the skill back, never below
        // 0.
        CurCD += (m_Config.cdTimeLength * percent);
    }
    /// <summary>
    /// 为技能和命令各自指定一个目标选取器
    /// 选取器选取一块区域， 选取的目标受 标签和敌我的影响
    /// </summary>
    /// <param name="skillConfig">技能选取器</param>
    /// <param name="cmdConfig">技能命令选取器</param>
    public void ChangeTargetSelector(TargetSelectorConfig skillConfig, TargetSelectorConfig cmdConfig)
    {
        // Replaces both selector configs and builds fresh selectors from their AOE types,
        // overriding the pair Init loaded from the table; the next FindTargets call uses them.
        m_SkillSelectorConfig = skillConfig;
        m_CmdSelectorConfig = cmdConfig;
        m_SkillSelector = Factory.CreateTargetSelector(m_SkillSelectorConfig.aOEType);
        m_CmdSelector = Factory.CreateTargetSelector(m_CmdSelectorConfig.aOEType);
    }
    /// <summary>
    /// 这个接口的作用是 更新技能的CD时间，两种技能 一种被动每帧累积CD时间 一种主动累积CD时间
    /// </summary>
    public virtual void UpdateX()
    {
        // A skill at its trigger limit keeps its cooldown frozen.
        if (m_IsTriggerCountLimit)
        {
            return;
        }
        //CD 没有时间累加运算
        if (!m_IsActive)
        {
            // Progress accumulates by frame time only while inactive; once it reaches cdTimeLength
            // it stays there until a write lowers it, as ExecuteNoAction does.
            CurCD += UnityEngine.Time.deltaTime;
        }
    }
    /// <summary>
    /// 具体类型技能检测已有父类实现
    /// </summary>
    /// <param name="pas"></param>
    /// <returns></returns>
    public virtual int Check(params object[] pas)
    {
        // Return codes: 1 ready, 2 trigger limit reached, 3 trigger condition failed, 4 directed
        // skill found no target. The pas arguments reach the trigger unchanged, and cooldown is
        // not checked here.
        if (m_IsTriggerCountLimit)
        {
            return 2;
        }
        if (!m_Trigger.Check(pas))
        {
            return 3;
        }
        //如果是有指向性的技能 还需要判断是否有目标否则无法释放
        if (m_Config.directivity)
        {
            // Old targets are discarded; FindTargetsBySkill assigns a new list.
            if (m_Targets != null)
            {
                m_Targets.Clear();
                m_Targets = null;
            }

            FindTargetsBySkill();
            if (m_Targets.Count == 0)
            {
                return 4;
            }
            // Turns toward the first target the AI filter returned.
            m_Owner.SteeringComp.FaceTo(m_Targets[0]);
        }
        // Only a successful check lets the trigger reset its own counters (such as accumulated
        // damage) and tells the AI the skill fired; failed checks leave both untouched.
        m_Trigger.WhenSkillTrigger();/*刷新数据 用于发射数状态*/
        m_Owner.AiComp.WhenSkillTrigger(this); // 技能触发 处理AI

        return 1;
    }
    /// <summary>
    /// 纯粹是运用技能的目标选取找出目标
    /// </summary>
    /// <returns></returns>
    public List<Unit> FindTargetsBySkill()
    {
        // The skill selector picks candidates from its config, the owner's props and the skill
        // config; the AI component filters them for this skill, and the result becomes m_Targets,
        // the list that commands receive later.
        m_Targets = m_Owner.AiComp.FindTargets(m_SkillSelector.Select(m_SkillSelectorConfig, m_Owner.AttributeComp.Prop, m_Config, null), this);
        return m_Targets;
    }
    /// <summary>
    /// 纯粹是运用命令的目标选取找出目标
    /// </summary>
    /// <returns></returns>
    public List<Unit> FindTargetsByCmd()
    {
        // Same as FindTargetsBySkill but with the command selector; ExecuteCmd calls it when
        // findTargetWhenExcuteCmd is set, replacing the targets chosen at Check.
        m_Targets = m_Owner.AiComp.FindTargets(m_CmdSelector.Select(m_CmdSelectorConfig, m_Owner.AttributeComp.Prop, m_Config, null), this);
        return m_Targets;
    }
    /// <summary>
    /// Init 函数在SKiLL 构造函数中执行，保护技能命令的进度数据
    /// Init 掌管技能初始化加载的内容
    /// </summary>
    public virtual void Init()
    {
        // Goes through the setter, so an initCD at or above cdTimeLength makes the skill ready
        // from the start.
        CurCD = m_Config.initCD;
        m_Effects = new List<ModelEffect>();
        // The trigger type selects the SkillTrigger subclass; the trigger config string is parsed
        // in its constructor.
        m_Trigger = Factory.CreateSkillTrigger(m_Config.triggerType, m_Config.triggerConfig, this);
        m_SkillSelectorConfig = TargetSelectorConfig.dic[m_Config.skillTargetSelector];
        m_CmdSelectorConfig = TargetSelectorConfig.dic[m_Config.cmdTargetSelector];
        m_SkillSelector = Factory.CreateTargetSelector(m_SkillSelectorConfig.aOEType);
        m_CmdSelector = Factory.CreateTargetSelector(m_CmdSelectorConfig.aOEType);

        // The skill works on a clone of the card's growth entry for this skill id rather than on
        // the entry itself.
        SkillGrowInfo = m_Owner.AttributeComp.Prop.CardInfo.GetSkillInfoById(m_Config.id).Clone(m_Owner.AttributeComp.Prop);//进度表换成技能独有的 可以复用进度表的技能
        // m_Cmds holds the command list the cloned growth record exposes, so level updates made
        // through SkillGrowInfo apply to the commands executed here.
        m_Cmds = SkillGrowInfo.Commands;
        _SkillLevel = SkillGrowInfo.SkillLevel;

        // Only commands marked to run after the skill are kept, and their order matters:
        // ExecuteCmd pairs the i-th one with the i-th bullet config.
        m_SkillAfterCMDs = CommandLibrary.GetIntance().GetCommandByExcuteTime(m_Cmds, EnumLibrary.CommandExcuteTime.EXCUTE_SKILL_AFTER);
        // Timeline for the action id: its animation data, per-step effects, bullets and shakes
        // drive OnExecute and the time callbacks.
        m_SkillEditorConfig = GameData.Instance.SkillEditorDictionary[m_Config.actionDataId];
        m_BulletConfigs = m_SkillEditorConfig.BulletConfig;
        m_ShakeConfigs = m_SkillEditorConfig.ShakeConfig;
        // Only the key's presence matters; its value is ignored.
        if (m_Config.extConfigs.ContainsKey(SkillExtType.IsReviveSkill))
        {
            m_IsReviveSkill = true;
        }
        if (m_Config.extConfigs.ContainsKey(SkillExtType.IsLastSkill))
        {
            m_IsLastSkill = true;
        }
    }
    /// <summary>
    /// 执行技能，父类包含了共通的码
    /// </summary>
    public virtual void Execute()
    {
        // Overrides of Execute can wrap the shared OnExecute logic.
        OnExecute();
    }
    /// <summary>
    /// 释放技能, 统一的处理接口,这个接口只是释放技能,但是没有针对于继承类的触发做具体处理 , AI只将一次, 子类中可以继续处理
    /// </summary>
    protected virtual void OnExecute()
    {
        //如果是被动技能
        if (m_Owner != null && m_Owner.Type == UnitType.Hero && m_Config.type == EnumLibrary.SkillType.SKILL_NORMAL)
        {
            // The passive tip appears only for hero-owned SKILL_NORMAL skills.
            BattleUIManager.Instance.ShowPassiveSkillTips(m_Owner.AttributeComp.Prop.Config.avatarIcon.ToString(), m_Config.name);
        }

        // Counting happens before anything plays, so the cast that reaches the limit still runs in
        // full.
        TriggerCount++;

        //处理被触发技能id，指定触发技能后将其他技能执行
        int triggerId = (int)m_Config.GetBaseProperty(SkillAndBuffPropType.TRIGGER_SKILL_ID);
        // The chained skill runs only if its id is among the owner's configured skill ids; it
        // picks targets with its own skill selector and executes at once, before this skill's
        // animation starts, without going through its own Check.
        if (m_Owner.AttributeComp.Prop.Config.skillIds.Contains(triggerId))
        {
            BaseSkill triggerSkill = m_Owner.SkillComp.GetSkillById(triggerId);
            triggerSkill.FindTargetsBySkill();
            triggerSkill.Execute();
        }

        //在这里是为了每次播放时能正确的执行命令
        CommandIndex = 0;
        // Normal attacks are counted separately; the other four listed types count as skill
        // triggers, and any other type is not counted.
        switch (m_Config.type)
        {
            case EnumLibrary.SkillType.SKILL_NORMAL_ATTACK: m_Owner.StatistilcalComp.NorAtkCount += 1; break;
            case EnumLibrary.SkillType.SKILL_ACTIVE: m_Owner.StatistilcalComp.SkillTriggerCount += 1; break;
            case EnumLibrary.SkillType.SKILL_NORMAL: m_Owner.StatistilcalComp.SkillTriggerCount += 1; break;
            case EnumLibrary.SkillType.SKILL_ADDITIONAL: m_Owner.StatistilcalComp.SkillTriggerCount += 1; break;
            case EnumLibrary.SkillType.SKILL_GENIUS: m_Owner.StatistilcalComp.SkillTriggerCount += 1; break;
        }
        // With animation data, the timeline drives the rest through AnimationStartCallBack and
        // AnimationTimeEventCallBack; without it, entries scheduled at time zero in step 0 fire at
        // once.
        if (m_SkillEditorConfig.AnimationData.Count > 0)
        {
            Owner.AnimationComp.Play(m_SkillEditorConfig.AnimationData, AnimationStartCallBack, AnimationTimeEventCallBack);
        }
        else
        {
            ExecuteNoAction();
        }
        // Logged after dispatch, so a chained skill's log line appears before this one.
        BattleApp.Instance.AddBattleLog(m_Owner.AttributeComp.Prop.Config.name + " 释放技能 " + m_Config.name, BattleLogType.TriggerSkill);
    }
    /// <summary>
    /// Execute without action
    /// </summary>
    public virtual void ExecuteNoAction()
    {
        // Firing starts the cooldown over; UpdateX then accumulates it again.
        CurCD = 0;
        m_CurAnimationStep = 0;
        // Only time-zero entries can match here; bullets, effects and shakes scheduled later never
        // run for a skill without animation.
        ExecuteCmd(0);
        ExecuteEffect(0);
        ExecuteShake(0);
    }
    /// <summary>
    /// Execute Cmd
    /// 此时我需要注意了技能中的命令，执行是根据命令是否添加右击执行的子弹添加命令执行信息 对应同一个时间点
    /// 可能有多个子弹和效果同一个时刻被创建，为了执行命令的时候可以找到合适的目标而不至于打不到目标
    /// 创建了子弹和命令的联系 创建子弹时创建了下次的目标选取，命令执行时使用
    /// </summary>
    /// <param name="time">命令的执行时间，一片一片执行，指定时刻将命令中的对象选取出来命令执行</param>
    protected virtual void ExecuteCmd(float time)
    {
        // 如果是添加子弹的命令才在技能中 选择技能的发射条件， 不是技能的发射条件不添加子弹到技能

        int nCount = m_BulletConfigs.Count;//子弹的数量

        // Bullet config i pairs with after-skill command i by position; configs beyond the command
        // count are skipped.
        for (int i = 0; i < nCount; i++)//这个添加子弹的实质是扩展技能的命令 子弹的执行也是有多个命令执行效果
        {
            var bulletConfig = m_BulletConfigs[i];
            // An entry fires only in its own animation step.
            if (bulletConfig.CurActionStep == m_CurAnimationStep && m_SkillAfterCMDs.Count > i)// (技能中command中的子弹添加的是技能后面的技能命令)
            {
                var command = m_SkillAfterCMDs[i];//添加子弹的命令 Cmd_Shoot ,

                // CommandIndex keeps commands in order: a command runs only when it carries the
                // next expected index, starting from 0 after OnExecute. With commands indexed 0
                // and 1, a callback matching entry 1's time before entry 0 has fired does nothing
                // for entry 1, and that time does not come again.
                if (command.CommandIndex == CommandIndex)//这个是判定命令的索引与配表的命索引一样
                {
                    // BulletId 1 marks a command with no projectile, timed by ExploreDelayTime;
                    // any other id is timed by BulletShowTime and uses the ExcuteCMD overload that
                    // takes the skill itself.
                    if (bulletConfig.BulletId == 1)//如果是不发射子弹则 没创建子弹
                    {
                        // Times are compared exactly with the value the animation callback passes,
                        // so the configured and reported floats have to be identical.
                        if (bulletConfig.ExploreDelayTime == time)
                        {
                            // The index advances as soon as the time matches, even if the command
                            // then does not run for lack of targets.
                            CommandIndex++;
                            // First and last refer to position among all bullet configs, not among
                            // commands actually run: with three configs, entry 2 is last even if
                            // entry 1 never fired.
                            bool isLast = i == (nCount - 1) ? true : false;
                            bool isFirst = i == 0 ? true : false;

                            // At time zero the command runs after optional retargeting and removal
                            // of dead or null targets, even if the list ends up empty.
                            if (bulletConfig.ExploreDelayTime == 0)//为0命名时间 则立行执行
                            {
                                if (m_Config.findTargetWhenExcuteCmd) //是否选取目标到技能
                                {
                                    FindTargetsByCmd();
                                }
                                SafeCheck();
                                command.ExcuteCMD(m_Owner.AttributeComp.Prop, m_Targets, m_Config.id, bulletConfig, isFirst, isLast);
                            }
                            else
                            {
                                if (m_Config.findTargetWhenExcuteCmd)
                                {
                                    FindTargetsByCmd();
                                    // A delayed command with no target is dropped; with
                                    // breakSkillNoTarget the whole cast is broken, and for a
                                    // hero's active skill the missing-target tip is shown.
                                    if (m_Targets.Count == 0)//没有目标则打断技能，释放技能时会带目标进去
                                    {
                                        if (m_Config.breakSkillNoTarget)
                                        {
                                            m_Owner.BreakSkill();
                                            if (m_Config.type == EnumLibrary.SkillType.SKILL_ACTIVE && m_Owner.Type == UnitType.Hero)
                                            {
                                                BattleUIManager.Instance.ShowTipsWhenMissingTarget(m_Owner.AttributeComp.Prop);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        m_Owner.SteeringComp.FaceTo(m_Targets[0]);
                                        command.ExcuteCMD(m_Owner.AttributeComp.Prop, m_Targets, m_Config.id, bulletConfig, isFirst, isLast);
                                    }
                                }
                                else//添加子弹命令，子弹发射的软静态人物，处理
                                {
                                    // Without retargeting it reuses the targets from Check or an
                                    // earlier step, minus any that have died since.
                                    SafeCheck();
                                    command.ExcuteCMD(m_Owner.AttributeComp.Prop, m_Targets, m_Config.id, bulletConfig, isFirst, isLast);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Projectile branch: same targeting rules as the delayed branch above, but
                        // no first/last flags are passed.
                        if (bulletConfig.BulletShowTime == time)
                        {
                            CommandIndex++;
                            if (m_Config.findTargetWhenExcuteCmd)
                            {
                                FindTargetsByCmd();
                                if (m_Targets.Count == 0)
                                {
                                    if (m_Config.breakSkillNoTarget)
                                    {
                                        m_Owner.BreakSkill();
                                        if (m_Config.type == EnumLibrary.SkillType.SKILL_ACTIVE && m_Owner.Type == UnitType.Hero)
                                        {
                                            BattleUIManager.Instance.ShowTipsWhenMissingTarget(m_Owner.AttributeComp.Prop);
                                        }
                                    }
                                }
                                else
                                {
                                    m_Owner.SteeringComp.FaceTo(m_Targets[0]);
                                    command.ExcuteCMD(m_Owner.AttributeComp.Prop, m_Targets, this, bulletConfig);
                                }
                            }
                            else
                            {
                                SafeCheck();
                                command.ExcuteCMD(m_Owner.AttributeComp.Prop, m_Targets, this, bulletConfig);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 命令内可能执行死亡或隐身后可能产生BUG
    /// 故再次做安全检查
    /// </summary>
    private void SafeCheck()
    {
        // Walks backwards so removing an entry does not shift entries still to be checked.
        int targetCount = m_Targets.Count;
        for (int i = targetCount - 1; i >= 0; i--)
        {
            if (m_Targets[i] == null || m_Targets[i].StateComp.GetDeadState())
            {
                m_Targets.Remove(m_Targets[i]);
            }
        }
    }

    /// <summary>
    /// 执行特效
    /// </summary>
    /// <param name="time"></param>
    protected virtual void ExecuteEffect(float time)
    {
        //有需要显示的特效的时候才去创建
        SkillStepItem stepItem = m_SkillEditorConfig.ConfigList[m_CurAnimationStep];
        // Only the current animation step's effects are considered, each shown when its DelayTime
        // equals the callback time.
        if (stepItem.EffectList.Count > 0)
        {

            int mEffectCount = stepItem.EffectList.Count;
            EffectEditorConfigItem effectItem;
            for (int i = 0; i < mEffectCount; i++)
            {
                effectItem = stepItem.EffectList[i];
                if (effectItem.DelayTime == time)
                {
                    EffectManager.GetInstance().ShowEffect(effectItem, m_Owner, 0, OnEffectLoaded);
                }
            }
        }
    }
    private void OnEffectLoaded(ModelEffect effect)
    {
        // Records each loaded effect so Break can remove it; Finish only forgets the list.
        m_Effects.Add(effect);
    }
    /// <summary>
    /// 释放震动效果
    /// </summary>
    /// <param name="time"></param>
    protected virtual void ExecuteShake(float time)
    {
        // Shakes are not tied to an animation step: any entry whose StartShakeTime equals the time
        // fires, whatever step is playing.
        if (m_ShakeConfigs.Count > 0)
        {
            int mCount = m_ShakeConfigs.Count;
            ShakeEditorConfigItem shakeConfigItem;
            for (int i = 0; i < mCount; i++)
            {
                shakeConfigItem = m_ShakeConfigs[i];
                if (shakeConfigItem.StartShakeTime == time)
                {
                    CameraShake.Shake(shakeConfigItem.MaxShakeNum, new UnityEngine.Vector3(shakeConfigItem.XShakeOffset, shakeConfigItem.YShakeOffset, shakeConfigItem.ZShakeOffset),
                        new UnityEngine.Vector3(shakeConfigItem.XRotationOffset, shakeConfigItem.YRotationOffset, shakeConfigItem.ZRotationOffset), shakeConfigItem.ShakeSpeed, shakeConfigItem.DecayPercent);
                }
            }
        }
    }
    /// <summary>
    /// 播放技能动画事件的回调，由时间来回调技能的效果和命令执行 等 动作
    /// </summary>
    /// <param name="time"></param>
    public virtual void AnimationTimeEventCallBack(float time)
    {
        // Each timestamp is offered to commands, effects and shakes in that order.
        ExecuteCmd(time);
        ExecuteEffect(time);
        ExecuteShake(time);
    }
    /// <summary>
    /// 技能第一步动画完成后回调
    /// </summary>
    public virtual void AnimationStartCallBack(byte step)
    {
        // Later time callbacks filter bullets and effects by this step.
        m_CurAnimationStep = step;
    }
    /// <summary>
    /// 当技能break时清理一些残留下来的特效
    /// </summary>
    public virtual void Break()
    {
        // Tells the AI the skill ended, then removes each effect this cast created through
        // EffectManager before clearing the list.
        m_Owner.AiComp.WhenSkillEnd(this);
        for (int i = 0; i < m_Effects.Count; i++)
        {
            EffectManager.GetInstance().Remove(m_Effects[i]);
        }
        m_Effects.Clear();
    }
    /// <summary>
    /// 当技能完成时执行
    /// </summary>
    public void Finish()
    {
        // Normal end: the AI is notified and the effect list is cleared, but the effects are not
        // removed through EffectManager.
        m_Owner.AiComp.WhenSkillEnd(this);
        m_Effects.Clear();
    }
}
/// <summary>
/// 主动技能
/// </summary>

public class NormalSkill : BaseSkill
{
    public NormalSkill(SkillConfig conf, Unit owner)
        : base(conf, owner)
    {
    }
    /// <summary>
    /// 技能中command中有发送子弹的命令（SKILL_ATTACK,ACTIVE_SKILL）
    /// 父类扩展
    /// </summary>
    /// <param name="step"></param>
    public override void AnimationStartCallBack(byte step)
    {
        // After recording the step, notifies the owner that the skill started and is being cast,
        // in that order.
        base.AnimationStartCallBack(step);
        m_Owner.OnSkillStart(this);
        m_Owner.OnSkillCast();
    }
}

/// <summary>
/// Skill Trigger Class
/// </summary>
public class SkillTrigger
{

    /// <summary>
    /// Back reference that subclasses use to read the owner's stats and props; Destroy clears it.
    /// </summary>
    protected BaseSkill m_Skill;
    //被动技能的 被动触发条件
    protected Dictionary<string, string> m_Configs;

    public SkillTrigger(BaseSkill skill, string content)
    {
        m_Skill = skill;
        //最终效果: key :触发几率 value 0.1 
        //key :最大生命比 value 0.1
        m_Configs = SwitchUtil.ExtConfigAnalysis(content);


        // Each parsed pair goes to the virtual Valuation inside this base constructor, so subclass
        // field initializers already exist but subclass constructor bodies have not run yet. Keys
        // a subclass does not list are ignored.
        foreach (var item in m_Configs)
        {
            Valuation(item.Key, item.Value);
        }
    }

    /// <summary>
    /// The base class ignores every key.
    /// </summary>
    protected virtual void Valuation(string key, string value) { }
    /// <summary>
    /// 这个函数主要是 检测技能是否要触发 ，与AI相关，是否是被动技能
    /// 被动技能是否监听到了消息
    /// </summary>
    /// <param name="pas"></param>
    /// <returns></returns>
    public virtual bool Check(params object[] pas) { return true; }
    /// <summary>
    /// 技能发射时刷新触发信息
    /// </summary>
    public virtual void WhenSkillTrigger() { }
    /// <summary>
    /// 被动技能对象销毁
    /// </summary>
    public virtual void Destroy()
    {
        m_Skill = null;
        m_Configs.Clear();
        m_Configs = null;
    }
}
/// <summary>
/// 自身受到一定伤害后释放技能(rate+value/percent)
/// </summary>
public class WhenAfterHurtTrigger : SkillTrigger
{
    /// <summary>
    /// Each condition stays 0 (off) unless its key is in the config.
    /// </summary>
    private float m_Rate;
    private float m_DamageValue;
    private float m_DamagePercent;
    private bool m_MeleeAttack;




    public WhenAfterHurtTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "rate": m_Rate = float.Parse(value); break;
            case "damgevalue": m_DamageValue = float.Parse(value); break;
            case "damgepercent": m_DamagePercent = float.Parse(value); break;
            // The key's presence alone turns on the melee check; its value is not read.
            case "meleeattack": m_MeleeAttack = true; break;

        }
    }

    public override bool Check(params object[] pas)
    {
        // The first configured condition decides on its own, in the order rate, damage value,
        // damage percent, melee; later ones are not consulted. With none configured the check
        // passes.
        if (m_Rate != 0)
        {
            // Random roll in 0..1: with rate 0.3, roughly 30% of checks pass.
            float rate = UnityEngine.Random.Range(0, 1f);
            if (rate < m_Rate)
            {
                return true;
            }
            return false;
        }

        if (m_DamageValue != 0)
        {
            // Strictly greater than the damage accumulated since the last reset.
            if (m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg > m_DamageValue)
            {
                return true;
            }
            return false;
        }

        if (m_DamagePercent != 0)
        {
            // Damage as a fraction of max HP: 300 accumulated against HP_MAX 1000 gives 0.3, which
            // passes a damgepercent of 0.25.
            float percent = m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg / m_Skill.Owner.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
            if (percent > m_DamagePercent)
            {
                return true;
            }
            return false;
        }

        if (m_MeleeAttack)
        {
            // Passes only if the last attacker still exists and is not a ranged unit.
            Unit attackerUnit = UnitManager.GetInstance().GetUnitByUID(m_Skill.Owner.StatistilcalComp.LastAttackerUid);
            if (attackerUnit != null && !attackerUnit.AttributeComp.Prop.Config.isRemote)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public override void WhenSkillTrigger()
    {
        if (m_DamageValue != 0 || m_DamagePercent != 0)//这里重置了技能累计伤害 ， 在 WhenHurt时候执行技能 ；
        {
            // Both damage modes restart from zero after a successful check; rate and melee modes
            // leave the counter alone.
            m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg = 0;
        }
    }
}
/// <summary>
/// 被猎杀时触发技能 rate
/// </summary>
public class WhenBeConvergingAttackTrigger : SkillTrigger
{
    private float m_Rate;

    public WhenBeConvergingAttackTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "rate": m_Rate = float.Parse(value); break;

        }
    }

    public override bool Check(params object[] pas)
    {
        // Without a rate it passes; otherwise it is a plain random roll below the rate.
        if (m_Rate != 0)
        {
            float rate = UnityEngine.Random.Range(0, 1f);
            if (rate < m_Rate)
            {
                return true;
            }
            return false;
        }

        return true;
    }
}
/// <summary>
/// 自身受到一定伤害前释放技能(rate+value/percent)
/// </summary>
public class WhenBeforeHurtTrigger : SkillTrigger
{
    private float m_Rate;
    private float m_DamageValue;
    private float m_DamagePercent;

    public WhenBeforeHurtTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "rate": m_Rate = float.Parse(value); break;
            case "damgevalue": m_DamageValue = float.Parse(value); break;
            case "damgepercent": m_DamagePercent = float.Parse(value); break;
        }
    }

    /// <summary>
    /// Same priority order as WhenAfterHurtTrigger, without the melee mode.
    /// </summary>
    public override bool Check(params object[] pas)
    {
        if (m_Rate != 0)
        {
            float rate = UnityEngine.Random.Range(0, 1f);
            if (rate < m_Rate)
            {
                return true;
            }
            return false;
        }

        if (m_DamageValue != 0)
        {
            if (m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg > m_DamageValue)
            {
                return true;
            }
            return false;
        }

        if (m_DamagePercent != 0)
        {
            float percent = m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg / m_Skill.Owner.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
            if (percent > m_DamagePercent)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public override void WhenSkillTrigger()
    {
        // Only the fixed-value mode resets the accumulated damage here; in percent mode the
        // counter is not reset by this trigger.
        if (m_DamageValue != 0)//数值
        {
            m_Skill.Owner.StatistilcalComp.WhenHurtAccumulatedDmg = 0;
        }
    }
}
/// <summary>
/// 出生时立刻施放技能
/// </summary>
public class WhenBornTrigger : SkillTrigger
{
    public WhenBornTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }

    /// <summary>
    /// Passes unconditionally, so timing depends entirely on when the check is made.
    /// </summary>
    public override bool Check(params object[] pas)
    {
        return true;
    }

}

/// <summary>
/// 被释放时释放一个技能
/// </summary>
public class WhenEdgeDeadTrigger : SkillTrigger
{
    public WhenEdgeDeadTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }

    public override bool Check(params object[] pas)
    {
        return true;
    }
}
/// <summary>
/// number = 2  当放术者所在阵营敌人数量超过 X 
/// 敌阵存活目标的数量大于number
/// </summary>
public class WhenEnemyCountMoreThanSomeValueTrigger : SkillTrigger
{
    private int m_Number;

    public WhenEnemyCountMoreThanSomeValueTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "number": m_Number = int.Parse(value); break;
        }
    }

    public override bool Check(params object[] pas)
    {
        int enemyCount = 0;
        // The owner's initial side picks what is counted: a left-side owner counts living
        // right-side monsters, any other side counts living left-side heroes.
        if (m_Skill.Owner.AttributeComp.Prop.InitSide == UnitSideType.Left)
        {
            enemyCount = UnitManager.GetInstance().GetInitRightMonstersByLifeState(UnitLifeState.Living).Count;
        }
        else
        {
            enemyCount = UnitManager.GetInstance().GetInitLeftHerosByLifeState(UnitLifeState.Living).Count;
        }

        // Strictly greater: number 2 needs at least 3 living enemies; an unset number (0) needs
        // one.
        if (enemyCount > m_Number)
        {
            return true;
        }
        return false;
    }
}



/// <summary>
/// state = 2 单位进入状态2
/// </summary>
public class WhenEnterSomeStateTrigger : SkillTrigger
{
    /// <summary>
    /// Initialized here rather than in the constructor body because Valuation fills it during the
    /// base constructor.
    /// </summary>
    private List<int> m_States = new List<int>();

    public WhenEnterSomeStateTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "state":
                // A value like "2|5" yields states 2 and 5; a non-numeric part makes int.Parse
                // throw.
                string[] tmp = value.Split('|');
                foreach (string t in tmp) { m_States.Add(int.Parse(t)); }
                break;
        }
    }

    public override bool Check(params object[] pas)
    {
        // The state to test comes as the first argument; with no argument there is no match.
        if (pas == null || pas.Length == 0)
        {
            return false;
        }
        // The cast needs a boxed int; any other type throws InvalidCastException.
        int cur = (int)pas[0]; // 人物当前状态，触发状态
        foreach (int state in m_States)//存储的状态
        {
            if (cur == state)
            {
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// 脱离状态
/// </summary>
public class WhenExitSomeStateTrigger : SkillTrigger
{
    private List<int> m_States = new List<int>();

    public WhenExitSomeStateTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "state":
                string[] tmp = value.Split('|');
                foreach (string t in tmp) { m_States.Add(int.Parse(t)); }
                break;
        }
    }

    /// <summary>
    /// Same matching as WhenEnterSomeStateTrigger: passes when pas[0] is one of the configured
    /// states.
    /// </summary>
    public override bool Check(params object[] pas)
    {
        if (pas == null || pas.Length == 0)
        {
            return false;
        }
        int newState = (int)pas[0]; //这个accordByUnitState要和士兵的互动表中 技能生效的状态进行比对
        foreach (int state in m_States)//这里存储的状态是进度
        {
            if (newState == state)
            {
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// number  = 2  0~~~~1 BUFF比例
/// 当自身所在阵营负面状态达到一定数量
/// </summary>
public class WhenFriendSideHaveDebuffTrigger : SkillTrigger
{
    private int m_Number;

    public WhenFriendSideHaveDebuffTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }

    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "number":
                m_Number = int.Parse(value); break;
        }
    }
    /// <summary>
    /// 将处于自由状态的判定转为对被动技能产生后的力量
    /// </summary>
    /// <param name="pas"></param>
    /// <returns></returns>
    public override bool Check(params object[] pas)
    {
        List<Unit> units = null;
        // Counts living units on the owner's initial side that carry any debuff.
        if (m_Skill.Owner.AttributeComp.Prop.InitSide == UnitSideType.Left)
        {
            units = UnitManager.GetInstance().GetLeftUnitsByLifeState(UnitLifeState.Living);
        }
        else
        {
            units = UnitManager.GetInstance().GetRightUnitsByLifeState(UnitLifeState.Living);
        }
        float result = 0;
        foreach (Unit unit in units)
        {
            if (unit.BuffComp.IsHaveDebuff())
            {
                result++;
            }
        }
        // At least: number 2 passes with two debuffed units; with number unset (0) it always
        // passes.
        if (result >= m_Number)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// underparent  = 1.0 低于自身一定比例的生命
/// undervalue = 2000 低于固定值的生命
/// 当自身生命低于一定数值时
/// 技能是根据技能之后的秒触发一次，由于技能施法时间的不同，导致法术连续施放时间的不同故此加个判定 ImmedTriggered,真正BUG的来源  触发后立即触发技能
/// </summary>
public class WhenHpDownTrigger : SkillTrigger
{
    private float m_UnderPercent;
    private float m_UnderValue;


    public WhenHpDownTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            // The config key is spelled underparent; its value is read as a fraction of max HP.
            case "underparent": m_UnderPercent = float.Parse(value); break;
            case "undervalue": m_UnderValue = float.Parse(value); break;
        }
    }

    public override bool Check(params object[] pas)
    {
        // Percent mode takes priority over value mode: underparent 0.3 with HP_MAX 1000 passes
        // while current HP is below 300. With neither set the check passes.
        if (m_UnderPercent != 0)
        {

            float maxHp = m_Skill.Owner.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX);
            float curHp = m_Skill.Owner.AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
            if (curHp < maxHp * m_UnderPercent)
            {

                return true;
            }
            return false;
        }

        if (m_UnderValue != 0)
        {
            float curHpValue = m_Skill.Owner.AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP);
            // Strictly below the fixed value.
            if (curHpValue < m_UnderValue)
            {
                return true;
            }
            return false;
        }
        return true;
    }
}
/// <summary>
/// 血量变为0时触发技能
/// </summary>
public class WhenHpToZeroTrigger : SkillTrigger
{
    public WhenHpToZeroTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    public override bool Check(params object[] pas)
    {
        return true;
    }
}
/// <summary>
/// 当击杀目标时,释放一个技能
/// </summary>
public class WhenKillSomeOneTrigger : SkillTrigger
{
    public WhenKillSomeOneTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    public override bool Check(params object[] pas)
    {
        return true;
    }
}
/// <summary>
/// rate  = 1.0  在普通攻击射出时有一定概率触发技能
/// </summary>
public class WhenNormalAttackTrigger : SkillTrigger
{
    private float m_Rate;
    public WhenNormalAttackTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    protected override void Valuation(string key, string value)
    {
        switch (key)
        {
            case "rate": m_Rate = float.Parse(value); break;
        }
    }

    public override bool Check(params object[] pas)
    {
        // A rate of 0 or no rate lets every check pass; otherwise a random roll below the rate.
        if (m_Rate != 0)
        {
            float rate = UnityEngine.Random.Range(0, 1f);
            if (rate < m_Rate)
            {
                return true;

            }
            return false;
        }
        return true;
    }
}
/// <summary>
/// 当Buff限制行为时释放技能
/// </summary>
public class WhenRestrictiveBehaviorByBuffTrigger : SkillTrigger
{
    public WhenRestrictiveBehaviorByBuffTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    public override bool Check(params object[] pas)
    {
        return true;
    }
}
/// <summary>
/// 伤害来自技能时立即发动
/// </summary>
public class WhenSkillHurtTrigger : SkillTrigger
{
    public WhenSkillHurtTrigger(BaseSkill skill, string content)
        : base(skill, content)
    {

    }
    public override bool Check(params object[] pas)
    {
        return true;
    }
}
/// <summary>
/// 队友死亡时发动
/// </summary>
public class WhenTeammateDead : SkillTrigger
{
    public WhenTeammateDead(BaseSkill skill, string content)
     : base(skill, content)
    {

    }
    public override bool Check(params object[] pas)
    {
        return true;
    }
}
