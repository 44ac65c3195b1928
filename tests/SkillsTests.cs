/*
 * Exercises battle skills on BattleCoreTests' two-hero, two-monster battle. It covers the firing
 * of active and passive skills, Check's result codes, trigger conditions, cooldowns, target
 * selection, and the command classes that hurt, heal, buff, move units, shoot and change skills.
 * Battle freezes every unit and breaks off the attacks of the first frame before a test acts. Cmd
 * builds commands straight from an OperationDataConfigItem row, and Near places units side by side
 * so range checks pass. Expected numbers follow the test data given in comments, such as a hero
 * ATK_PHY of 100 and a maximum HP of 1000.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static BattleCoreTests;
using TT = EnumLibrary.SkillTriggerType;
using P = UnitPropType;

public class SkillsTests
{
    /// <summary>
    /// Each access queries the initial hero and monster lists again, so these properties name units
    /// by their starting slot.
    /// </summary>
    static Unit Hero { get { return UM.GetInitLeftHeros()[0]; } }   // 1001 melee: 101 Slash, 201 Whirlwind
    static Unit Archer { get { return UM.GetInitLeftHeros()[1]; } } // 1002 ranged: 102 Arrow, 202 Arrow Rain
    static Unit E0 { get { return UM.GetInitRightMonsters()[0]; } }
    static Unit E1 { get { return UM.GetInitRightMonsters()[1]; } }

    // BattleCoreTests' battle, everyone frozen and the first frame's attacks broken off.
    static BattleApp Battle(Action tables = null)
    {
        BattleApp app = BattleCoreTests.Battle("", 2, tables);
        Freeze();
        // BreakSkill on every unit ends the attacks started in the first frame.
        foreach (Unit u in UM.GetAllUnits()) u.BreakSkill();
        return app;
    }

    /// <summary>
    /// The defaults put u one unit along x from to; with E0 there, Hero's skills find it within
    /// reach, as the Check and selector tests show.
    /// </summary>
    static void Near(Unit u, Unit to, float dx = 1f, float dz = 0f) { u.SteeringComp.SetPosition(to.GetPosition() + new Vector3(dx, 0, dz)); }
    /// <summary>
    /// The real value includes buffs: the hero's ATK_PHY of 100 reads 120 while Battle Cry is on.
    /// </summary>
    static float Prop(Unit u, P type) { return u.AttributeComp.Prop.GetRealProp(type); }
    static List<Unit> L(params Unit[] units) { return new List<Unit>(units); }
    static GameObject Find(string name) { return GameObject.Find(name); }

    static List<string> Listen()
    {
        List<string> events = new List<string>();
        foreach (string type in new[] { SkillEvent.ENG_FULL, SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED })
            LEventManager.GetInstance().AddEventListener(type, e => { if (((SkillEvent)e).TriggerUid == Hero.UID) events.Add(e.EventType); });
        return events;
    }

    // A command as CommandLibrary builds it, from an operation row.
    static T Cmd<T>(int type, float p1, float p2 = 0, string ext = "", string last = "", string rel = "0", int prop = 0) where T : BaseCommand, new()
    {
        T cmd = new T();
        cmd.OPerationData = new OperationDataConfigItem { Type = type, Parameter1 = p1, Parameter2 = p2, Ext = ext, LastTime = last, RalateSkillList = rel, ChangeProperty = prop };
        return cmd;
    }

    static List<Unit> Sel(TargetSelectorConfig config, Unit center = null)
    {
        // Hero's props are the source; center, when given, is where the selector looks around, as
        // it does for a bullet's target.
        return Factory.CreateTargetSelector(config.aOEType).Select(config, Hero.AttributeComp.Prop, null, center);
    }

    [Fact]
    public void TapFiresTheActiveSkillThroughItsStepsAndBreakRemovesItsEffects()
    {
        Battle();
        Unit hero = Hero;
        Near(E0, hero);
        Freeze(hero);
        List<string> events = Listen();
        BaseSkill skill = hero.SkillComp.GetActiveSkill();
        hero.SkillComp.TriggerActiveSkill();
        EngineLoop.RunFrame();
        Assert.NotSame(skill, hero.AiComp.CurSkill);          // still cooling down
        skill.ChangeCdByPercent(1);
        EngineLoop.RunFrame();
        // Filling the cooldown raises ENG_FULL once on the next frame; RELEASE_COMPLETED comes
        // only after the cast.
        Assert.Equal(new[] { SkillEvent.ENG_FULL }, events);
        UISprite sp = BattleUIManager.Instance.GetComponentsInChildren<BattleUnitAvatar>()[0].m_SP;
        Assert.Equal(1f, sp.fillAmount);                      // the SP gauge follows the cooldown
        float hp = Hp(E0);
        hero.SkillComp.TriggerActiveSkill();                  // gives the running normal attack's place up
        Assert.Same(skill, hero.AiComp.CurSkill);
        // Firing spends the cooldown, so the skill reports inactive while it is the current skill.
        Assert.False(skill.IsActive);
        Assert.Equal(120, Prop(hero, P.ATK_PHY));             // the skill-before Battle Cry: +20%
        Assert.True(RunUntil(() => Hp(E0) < hp, 2));
        Assert.Equal(hp - 2 * 120, Hp(E0));                   // hit: 2 x ATK at ExploreDelayTime
        Assert.True(RunUntil(() => events.Count == 2, 2));
        Assert.Equal(SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED, events[1]);
        Assert.NotSame(skill, hero.AiComp.CurSkill);
        Assert.InRange(sp.fillAmount, 0.1f, 0.3f);            // about 2 s of 8

        // A second cast is broken off once its cast effect exists: no exception is logged and the
        // effect object is gone.
        skill.ChangeCdByPercent(1);
        hero.SkillComp.TriggerActiveSkill();
        Assert.True(RunUntil(() => Find("Eff_Cast") != null, 1));
        using (LogCapture log = new LogCapture())
        {
            hero.BreakSkill();
            EngineLoop.RunFrame();
            Assert.Equal(0, log.Count("[Exception]"));
        }
        Assert.Null(Find("Eff_Cast"));

        // a hero's passive skill shows the passive banner
        hero.SkillComp.GetSkillById(101).Config.type = EnumLibrary.SkillType.SKILL_NORMAL;
        PassiveSkillTips tips = BattleUIManager.Instance.GetComponentInChildren<PassiveSkillTips>();
        // Slash is the name of skill 101, shown in the banner.
        Assert.True(RunUntil(() => tips.m_SkillName.text == "Slash", 3));
    }

    [Fact]
    public void Check_AnswersFiredCountUsedUpTriggerFailedAndNoTarget()
    {
        Battle();
        Unit hero = Hero;
        SkillConfig config = SkillConfig.dic[101].Clone();
        config.triggerType = TT.WhenHpDown;
        config.triggerConfig = "underparent=0.5";
        config.triggerCount = 1;
        BaseSkill skill = new NormalSkill(config, hero);
        // Codes: 3 while the trigger fails (full HP is not under half); 4 when HP of 400 out of
        // 1000 meets the trigger but nobody is within reach; 1 once E0 stands near; and 2 after
        // one Execute uses up the triggerCount of 1.
        Assert.Equal(3, skill.Check());
        hero.AttributeComp.Prop.SetBaseProp(P.CUR_HP, 400);
        Assert.Equal(4, skill.Check());                       // nobody within reach
        Near(E0, hero);
        Assert.Equal(1, skill.Check());
        skill.Execute();
        Assert.Equal(2, skill.Check());
    }

    [Fact]
    public void TriggersCheckTheirConditionsAndResetOnFiring()
    {
        Battle();
        Unit hero = Hero;
        BaseSkill skill = hero.SkillComp.GetSkillById(101);
        Func<TT, string, SkillTrigger> T = (type, content) => Factory.CreateSkillTrigger(type, content, skill);
        StatistilcalComp stat = hero.StatistilcalComp;
        // A rate above 1 passes and a near-zero rate fails.
        Assert.True(T(TT.WhenNormalAttack, "rate=1.01").Check());
        Assert.False(T(TT.WhenBeConvergingAttack, "rate=0.000000001").Check());
        stat.WhenHurtAccumulatedDmg = 300;
        // Accumulated damage must exceed damgevalue: 300 passes 200 but not 300.
        Assert.True(T(TT.WhenAfterHurt, "damgevalue=200").Check());
        Assert.False(T(TT.WhenAfterHurt, "damgevalue=300").Check());
        Assert.True(T(TT.WhenAfterHurt, "damgepercent=0.2").Check());   // 300 of 1000
        // The before-hurt percent check fails at 0.5 against 300 of 1000; its damgevalue check
        // follows the same rule as after-hurt.
        Assert.False(T(TT.WhenBeforeHurt, "damgepercent=0.5").Check());
        Assert.True(T(TT.WhenBeforeHurt, "damgevalue=200").Check());
        Assert.False(T(TT.WhenBeforeHurt, "damgevalue=300").Check());
        stat.LastAttackerUid = E0.UID;                                   // melee
        Assert.True(T(TT.WhenAfterHurt, "meleeattack").Check());
        stat.LastAttackerUid = E1.UID;
        Assert.False(T(TT.WhenAfterHurt, "meleeattack").Check());
        // With two monsters, number=1 passes and number=2 fails, so "more than" means strictly
        // more.
        Assert.True(T(TT.WhenEnemyCountMoreThanSomeValue, "number=1").Check());
        Assert.False(T(TT.WhenEnemyCountMoreThanSomeValue, "number=2").Check());
        // State triggers compare the state passed to Check with the listed ids; an exit trigger
        // given no argument fails.
        Assert.True(T(TT.WhenEnterSomeState, "state=2|5").Check(5));
        Assert.False(T(TT.WhenEnterSomeState, "state=2|5").Check(3));
        Assert.False(T(TT.WhenExitSomeState, "state=2").Check());
        Assert.True(T(TT.WhenExitSomeState, "state=2").Check(2));
        BuffConfig.dic[9] = new BuffConfig { id = 9, isDebuff = true, lastTime = 5 };
        // With one debuffed friend, number=1 passes and number=2 fails.
        Assert.False(T(TT.WhenFriendSideHaveDebuff, "number=1").Check());
        Archer.BuffComp.Add(9, E0.UID, 1, 5);
        Assert.True(T(TT.WhenFriendSideHaveDebuff, "number=1").Check());
        Assert.False(T(TT.WhenFriendSideHaveDebuff, "number=2").Check());
        // HP of 400 out of 1000 is under half and under 500, but neither under 30 % nor under 300.
        hero.AttributeComp.Prop.SetBaseProp(P.CUR_HP, 400);
        Assert.True(T(TT.WhenHpDown, "underparent=0.5").Check());
        Assert.False(T(TT.WhenHpDown, "underparent=0.3").Check());
        Assert.True(T(TT.WhenHpDown, "undervalue=500").Check());
        Assert.False(T(TT.WhenHpDown, "undervalue=300").Check());
        // These types pass with empty content.
        foreach (TT type in new[] { TT.WhenClick, TT.WhenBorn, TT.WhenEdgeDead, TT.WhenKillSomeOne, TT.WhenHpToZero, TT.WhenSkillHurt, TT.WhenTeammateDead, TT.WhenRestrictiveBehaviorByBuff, TT.WhenHpDown })
            Assert.True(T(type, "").Check());

        // Firing resets the accumulated damage for after-hurt with damgepercent and for
        // before-hurt with damgevalue. It does not reset it for before-hurt with damgepercent or
        // after-hurt with rate, as the 300 that is kept shows.
        T(TT.WhenAfterHurt, "damgepercent=0.2").WhenSkillTrigger();
        Assert.Equal(0, stat.WhenHurtAccumulatedDmg);
        stat.WhenHurtAccumulatedDmg = 300;
        T(TT.WhenBeforeHurt, "damgepercent=0.2").WhenSkillTrigger();
        T(TT.WhenAfterHurt, "rate=1").WhenSkillTrigger();
        Assert.Equal(300, stat.WhenHurtAccumulatedDmg);
        T(TT.WhenBeforeHurt, "damgevalue=1").WhenSkillTrigger();
        Assert.Equal(0, stat.WhenHurtAccumulatedDmg);
    }

    [Fact]
    public void EventSkills_FireWhileTheUnitIsBusyAndOnEachEvent()
    {
        Battle(() =>   // skill 201 also revives its caster with 300 HP as it fires
        {
            CommandLibrary.GetIntance().InitCmdData(new List<CommandDataConfigItem> { new CommandDataConfigItem { CId = 9, ExcuteClass = "CommandRelive" } });
            CommandLibrary.GetIntance().InitOperationData(new List<OperationDataConfigItem> { new OperationDataConfigItem { OPId = 201, ExcuteCMDId = 9, ExcuteTime = 3, Parameter1 = 300 } });
        });
        Unit hero = Hero;
        Near(E0, hero);
        Freeze(hero);
        BaseSkill relive = hero.SkillComp.GetActiveSkill();
        // Relive now fires on HP reaching zero; with a full cooldown it waits for that event.
        relive.Config.triggerType = TT.WhenHpToZero;
        relive.ChangeCdByPercent(1);
        Assert.True(RunUntil(() => hero.AiComp.CurSkill != null, 2));
        Assert.Equal(101, hero.AiComp.CurSkill.Config.id);   // mid normal attack
        // Setting HP to 0 fires it at once: HP reads 300 and relive replaces the normal attack as
        // the current skill.
        hero.AttributeComp.Prop.SetBaseProp(P.CUR_HP, 0);
        Assert.Equal(300, Hp(hero));
        Assert.Same(relive, hero.AiComp.CurSkill);

        // before a hurt, a hurt from a skill, a restraining buff
        Func<TT, Action, bool> fires = (type, happen) => { relive.Config.triggerType = type; relive.ChangeCdByPercent(1); happen(); return !relive.IsActive; };
        // hit takes 0.1 x E0's ATK from the hero, attributed to the given skill id.
        Func<int, Action> hit = id => () => Cmd<BaseCommand>(1, 0.1f, prop: (int)P.CUR_HP).ExcuteCMD(E0.AttributeComp.Prop, L(hero), id);
        hero.AttributeComp.Prop.SetBaseProp(P.CUR_HP, 50);
        Assert.True(fires(TT.WhenBeforeHurt, hit(101)));
        Assert.InRange(Hp(hero), 51, 299);                   // the revive before the hurt stands
        Assert.False(fires(TT.WhenSkillHurt, hit(101)));     // a normal attack
        Assert.True(fires(TT.WhenSkillHurt, hit(201)));
        BuffConfig.dic[9] = new BuffConfig { id = 9, lastTime = 5, stateType = (int)EnumLibrary.BuffStateType.STATE_YINGZHI };
        // Battle Cry, buff 1, restrains nothing; buff 9, with the YINGZHI state, does.
        Assert.False(fires(TT.WhenRestrictiveBehaviorByBuff, () => hero.BuffComp.Add(1, E0.UID, 1, 5)));
        Assert.True(fires(TT.WhenRestrictiveBehaviorByBuff, () => hero.BuffComp.Add(9, E0.UID, 1, 5)));
    }

    [Fact]
    public void CooldownAccumulatesChangesByPercentAndFreezesAtTheTriggerLimit()
    {
        Battle();
        Unit hero = Hero;
        BaseSkill skill = hero.SkillComp.GetActiveSkill();    // cd 8 from 0
        EngineLoop.RunSeconds(4);
        Assert.InRange(skill.CurCD, 3.9f, 4.1f);
        Assert.False(skill.IsActive);
        // Percent changes work on the full cooldown: -1 sets 0 and +0.5 sets 4 of 8.
        skill.ChangeCdByPercent(-1);
        Assert.Equal(0, skill.CurCD);
        skill.ChangeCdByPercent(0.5f);
        Assert.Equal(4, skill.CurCD);
        // Another 4.5 s fills it to the cap of 8, not 8.5, and the skill becomes active.
        EngineLoop.RunSeconds(4.5f);
        Assert.Equal(8, skill.CurCD);
        Assert.True(skill.IsActive);

        // a trigger skill id fires that skill too; the last allowed firing freezes the cooldown
        skill.Config.SetBaseProperty(SkillAndBuffPropType.TRIGGER_SKILL_ID, 101);
        skill.Config.triggerCount = 1;
        int attacks = hero.StatistilcalComp.NorAtkCount;
        // Executing the skill also fires skill 101, a normal attack, so NorAtkCount rises by one.
        skill.FindTargetsBySkill();
        skill.Execute();
        Assert.Equal(attacks + 1, hero.StatistilcalComp.NorAtkCount);
        Assert.False(skill.IsActive);
        skill.CurCD = 0;
        // With its single allowed firing used, a full cooldown and nine seconds leave the skill
        // inactive at 8, and Check answers 2.
        skill.ChangeCdByPercent(1);
        EngineLoop.RunSeconds(9);
        Assert.False(skill.IsActive);
        Assert.Equal(8, skill.CurCD);
        Assert.Equal(2, skill.Check());
    }

    [Fact]
    public void APassiveUnderHitsFiresEachTimeItsCooldownIsOver()
    {
        // The row of skill 201 gets a 2 s cooldown; starting from 0 it is ready at 2 s and at 4 s,
        // so a hit each frame for 5 s fires it twice.
        Battle(() => { SkillInfoItem row = GameData.Instance.SkillDictionary[201]; row.SkillType = 3; row.TriggerType = 2; row.CdTime = 2; });
        Unit hero = Hero;
        Near(E0, hero);
        for (int i = 0; i < 150; i++)   // 5 s, a hit each frame
        {
            Cmd<BaseCommand>(1, 0.01f, prop: (int)P.CUR_HP).ExcuteCMD(E0.AttributeComp.Prop, L(hero), 101);
            EngineLoop.RunFrame();
        }
        Assert.Equal(2, hero.StatistilcalComp.SkillTriggerCount);
    }

    [Fact]
    public void MovementCommandsMoveTheCasterAndItsTargets()
    {
        Battle();
        Unit hero = Hero;
        UnitPropData p = hero.AttributeComp.Prop;
        // Traction with 1 and 2 leaves each target between 1 and 2 units from the hero on both
        // axes, in the YingZhi state.
        Cmd<CommandTraction>(0, 1, 2).ExcuteCMD(p, L(E0, E1), 201);
        foreach (Unit u in L(E0, E1))
        {
            Vector3 d = u.GetPosition() - hero.GetPosition();
            Assert.InRange(Mathf.Abs(d.x), 1, 2);
            Assert.InRange(Mathf.Abs(d.z), 1, 2);
            Assert.Equal(UnitStateType.YingZhi, u.StateComp.CurState.State);
        }
        E0.SteeringComp.SetPosition(new Vector3(3, 0, 0));
        hero.SteeringComp.SetPosition(new Vector3(-3, 0, 0));
        // Blink moves the hero to touch E0 at x 3 and leaves an object named 20029 in the scene.
        Cmd<CommandTargetBlink>(0, 0).ExcuteCMD(p, L(E0), 201);
        Assert.Equal(2f, hero.GetPosition().x, 3);           // touching: radii 0.5 + 0.5
        Assert.NotNull(Find("20029"));
        Cmd<CommandSelfRetreat>(0, 3).ExcuteCMD(p, L(E0), 201);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(hero.GetPosition().x < 1.9f);             // backwards, away from the enemy faced

        // The rush, whirl and line commands switch the caster's AI model; the line command takes
        // the skill and its first bullet config.
        Cmd<CommandRush>(0, 8, 1, "delayTime=0.1#acceleration=2").ExcuteCMD(p, L(E0), 201);
        Assert.IsType<RushModel>(hero.AiComp.CurModel);
        Cmd<CommandWhirlPegTopModel>(0, 4, 1).ExcuteCMD(p, L(E0), 201);
        Assert.IsType<WhirlPegTopModel>(hero.AiComp.CurModel);
        BaseSkill rain = Archer.SkillComp.GetSkillById(202);
        Cmd<CommandLinePegTopModel>(0, 6).ExcuteCMD(Archer.AttributeComp.Prop, L(E0), rain, rain.SkillEditorConfig.BulletConfig[0]);
        Assert.IsType<LinePegTopModel>(Archer.AiComp.CurModel);
    }

    [Fact]
    public void SneerTauntsWhatItsSelectorPicks()
    {
        Battle();
        Unit hero = Hero;
        Near(E0, hero);
        E1.SteeringComp.SetPosition(new Vector3(6, 0, 3));
        // With an empty target list, selector 2 still picks E0 near the hero and misses E1 at (6,
        // 0, 3), which keeps its own model.
        Cmd<CommandSneer>(0, 2, 3).ExcuteCMD(hero.AttributeComp.Prop, L(), 201);   // selector 2, 3 s
        Assert.Same(hero, Assert.IsType<BeSneerModel>(E0.AiComp.CurModel).Target);
        Assert.IsType<AttackNearestModel>(E1.AiComp.CurModel);
    }

    [Fact]
    public void SelfAddBuffLastsItsTimeAndRemoveBuffTakesEveryBuffOfThatId()
    {
        Battle();
        Unit hero = Hero;
        UnitPropData p = hero.AttributeComp.Prop;
        Cmd<CommandSelfAddBuff>(0, 1, last: "2").ExcuteCMD(p, L(), 201);   // Battle Cry, 2 s
        Assert.Equal(120, Prop(hero, P.ATK_PHY), 3);
        EngineLoop.RunSeconds(1.9f);
        // One buff is still present at 1.9 s, none at 2.1 s, and ATK is back to 100.
        Assert.Single(hero.BuffComp.Buffs);
        EngineLoop.RunSeconds(0.2f);
        Assert.Empty(hero.BuffComp.Buffs);
        Assert.Equal(100, Prop(hero, P.ATK_PHY), 3);

        BuffConfig.dic[9] = new BuffConfig { id = 9, type = 1, lastTime = 5 };
        hero.BuffComp.Add(1, hero.UID, 1, 5);
        hero.BuffComp.Add(1, hero.UID, 1, 5);
        hero.BuffComp.Add(9, hero.UID, 1, 5);
        // Removing id 1 takes both stacks and leaves buff 9.
        Cmd<CommandRemoveBuff>(0, 1).ExcuteCMD(p, L(hero), 201);
        Assert.Equal(new[] { 9 }, hero.BuffComp.Buffs.ConvertAll(b => b.Config.id));
        Assert.Equal(100, Prop(hero, P.ATK_PHY), 3);
    }

    [Fact]
    public void SkillChangingCommands()
    {
        Battle(() =>   // skill 201 gets a command run before the fight, on its SkillConfig
        {
            CommandLibrary.GetIntance().InitCmdData(new List<CommandDataConfigItem> { new CommandDataConfigItem { CId = 9, ExcuteClass = "CommandSpecialHurtForCareer" } });
            CommandLibrary.GetIntance().InitOperationData(new List<OperationDataConfigItem> { new OperationDataConfigItem { OPId = 201, ExcuteCMDId = 9, ExcuteTime = 1, Parameter1 = 50, Parameter2 = 0.3f, Ext = "2" } });
        });
        Unit hero = Hero;
        UnitPropData p = hero.AttributeComp.Prop;
        // The ExcuteTime 1 row ran during setup: Ext 2 became RESTRAIN_CAREER, Parameter1 the
        // extra hurt and Parameter2 its percent.
        Assert.Equal(new[] { 2f, 50f, 0.3f }, new[] { p.GetBaseProp(P.RESTRAIN_CAREER), p.GetBaseProp(P.RESTRAIN_EXTRA_HURT), p.GetBaseProp(P.RESTRAIN_EXTRA_HURT_PERCENT) });
        int lastTime = (int)SkillAndBuffPropType.SKILL_LAST_TIME;
        SkillConfig own = SkillConfig.dic[201].Clone();
        // Without related skills, the grow command sets the config passed in; with 101#201 it sets
        // those skills' configs and leaves the passed one at 3.
        Cmd<CommandSkillGrow>(0, 3, prop: lastTime).ExcuteCMD(p, L(hero), own);
        Assert.Equal(3, own.GetBaseProperty(SkillAndBuffPropType.SKILL_LAST_TIME));
        Cmd<CommandSkillGrow>(0, 1.6f, rel: "101#201", prop: lastTime).ExcuteCMD(p, L(hero), own);
        Assert.Equal(3, own.GetBaseProperty(SkillAndBuffPropType.SKILL_LAST_TIME));
        foreach (int id in new[] { 101, 201 })
            Assert.Equal(1.6f, hero.SkillComp.GetSkillById(id).Config.GetBaseProperty(SkillAndBuffPropType.SKILL_LAST_TIME));

        int attacks = hero.StatistilcalComp.NorAtkCount;
        Cmd<CommandTriggerOtherSkillAttack>(0, 101).ExcuteCMD(p, L(hero), 201);   // frequency 0: once
        EngineLoop.RunSeconds(2);
        Assert.Equal(attacks + 1, hero.StatistilcalComp.NorAtkCount);
        hero.SkillComp.GetSkillById(201).Config.SetBaseProperty(SkillAndBuffPropType.SKILL_TRIGGER_FREQUENCY, 0.5f);
        // With frequency 0.5 and last time 1.6 it fires at about 0.5, 1.0 and 1.5 s: two firings
        // by 1.2 s and a third by 2.2 s.
        Cmd<CommandTriggerOtherSkillAttack>(0, 101).ExcuteCMD(p, L(hero), 201);   // every 0.5 s for 1.6 s
        EngineLoop.RunSeconds(1.2f);
        Assert.Equal(attacks + 3, hero.StatistilcalComp.NorAtkCount);
        EngineLoop.RunSeconds(1);
        Assert.Equal(attacks + 4, hero.StatistilcalComp.NorAtkCount);

        BaseSkill slash = hero.SkillComp.GetSkillById(101);
        slash.CurCD = 0;
        // Resetting the attack interval makes slash active, with its CurCD at 0.
        Cmd<CommandResetAttackInterval>(0, 0).ExcuteCMD(p, L(hero), 101);
        Assert.True(slash.IsActive);

        p.SetBaseProp(P.BLOCK_MAX_DAMAGE, 80);
        BaseCommand reset = Cmd<CommandResetMaxBlockDemage>(1, 0, prop: (int)P.BLOCK_MAX_DAMAGE);
        // Calculate returns the negated current cap, -80, so executing the command adds it and
        // leaves 0.
        Assert.Equal(-80f, (float)reset.Calculate(hero.UID));
        reset.ExcuteCMD(p, L(hero), 201);
        Assert.Equal(0, Prop(hero, P.BLOCK_MAX_DAMAGE));
        // Relive: BattleCoreTests.PoFangYingZhiChangeStatesAndReliveBringsTheDeadBack
    }

    [Fact]
    public void ShootFiresABulletPerTargetAtOnceAndIntervalShootSpacesThem()
    {
        BattleApp app = Battle();
        UnitPropData p = Archer.AttributeComp.Prop;
        BaseSkill rain = Archer.SkillComp.GetSkillById(202);
        BulletEditorConfigItem bullet = rain.SkillEditorConfig.BulletConfig[0];
        Func<int> bullets = () => UnityEngine.Object.FindObjectsOfType<Bullet>().Length;
        float hp = Hp(E0);
        // Shoot fires one bullet per target at once; while the app is paused, they stay in the
        // air.
        Cmd<CommandShoot>(0, 0).ExcuteCMD(p, L(E0, E1), rain, bullet);
        Assert.Equal(2, bullets());
        app.Pause();                                           // the arrows wait in the air
        EngineLoop.RunSeconds(1);
        Assert.Equal(2, bullets());
        app.Resume();
        Assert.True(RunUntil(() => bullets() == 0, 1));
        Assert.Equal(new[] { hp - 150, hp - 150 }, new[] { Hp(E0), Hp(E1) });   // hit op: 1.5 x ATK each

        // Interval shoot spaces the bullets by Parameter1: one bullet after a frame and the second
        // after 0.2 s, each again taking 150.
        Cmd<CommandIntervalShoot>(0, 0.2f).ExcuteCMD(p, L(E0, E1), rain, bullet);
        EngineLoop.RunFrame();
        Assert.Equal(1, bullets());
        EngineLoop.RunSeconds(0.2f);
        Assert.Equal(2, bullets());
        Assert.True(RunUntil(() => bullets() == 0, 1));
        Assert.Equal(new[] { hp - 300, hp - 300 }, new[] { Hp(E0), Hp(E1) });
    }

    [Fact]
    public void SkillEffectsAndCameraShakesComeAtTheirTimes()
    {
        Battle();
        Unit hero = Hero;
        Near(E0, hero);
        Freeze(hero);
        Transform cam = Camera.main.transform;                 // the Battle scene's
        Vector3 at = cam.localPosition;
        BaseSkill skill = hero.SkillComp.GetActiveSkill();
        skill.ChangeCdByPercent(1);
        float hp = Hp(E0);
        hero.SkillComp.TriggerActiveSkill();
        EngineLoop.RunSeconds(0.1f);
        Assert.Null(Find("Eff_Cast"));                         // at 0.2
        Assert.True(RunUntil(() => Find("Eff_Cast") != null, 0.5f));
        Assert.Equal(at, cam.localPosition);                  // the shake comes with the hit at 0.8
        Assert.Equal(hp, Hp(E0));
        Assert.True(RunUntil(() => cam.localPosition != at, 1.5f));
        // 240 is 2 x ATK with Battle Cry's 120.
        Assert.Equal(hp - 240, Hp(E0));
        Assert.True(RunUntil(() => cam.localPosition == at, 0.5f));
    }

    [Fact]
    public void BaseCommand_ChangesItsPropertyAtOnceOrThroughItsBuff()
    {
        Battle();
        UnitPropData p = Hero.AttributeComp.Prop;
        float hp = Hp(E0);
        Cmd<BaseCommand>(1, 2, 30, prop: (int)P.CUR_HP).ExcuteCMD(p, L(E0), 201);   // 2 x ATK + 30
        Assert.Equal(hp - 230, Hp(E0));
        Assert.Equal(201, E0.StatistilcalComp.LastAttackedSkill.id);
        // The overload taking a skill and null heals with -0.5 x 100, so the loss shrinks from 230
        // to 180.
        Cmd<BaseCommand>(1, -0.5f, 0, prop: (int)P.CUR_HP).ExcuteCMD(p, L(E0), Hero.SkillComp.GetSkillById(201), null);
        Assert.Equal(hp - 180, Hp(E0));                       // negative heals
        Cmd<BaseCommand>(1, 5, 0.5f, prop: (int)P.MOV_SPEED).ExcuteCMD(p, L(E0), SkillConfig.dic[201]);
        Assert.Equal(2 + 5 + 1, Prop(E0, P.MOV_SPEED));       // flat + half the base
        Cmd<BaseCommand>(0, 5, 0.5f, prop: (int)P.MOV_SPEED).ExcuteCMD(p, L(E0), 201);
        Assert.Equal(8, Prop(E0, P.MOV_SPEED));               // Type 0: the subclass's work only

        // Type 2 applies the change through BuffInfo, here buff 1, with the source recorded and a
        // 1 s time taken from LastTime.
        BaseCommand buff = Cmd<BaseCommand>(2, 1, 0.2f, last: "1", prop: (int)P.ATK_PHY);
        buff.BuffInfo = BuffConfig.dic[1];
        buff.ExcuteCMD(p, L(E0), 201);
        Assert.Equal(120, Prop(E0, P.ATK_PHY), 3);
        Assert.Equal(Hero.UID, E0.BuffComp.Buffs[0].SourceUid);
        EngineLoop.RunSeconds(1.1f);
        Assert.Empty(E0.BuffComp.Buffs);
        Assert.Equal(100, Prop(E0, P.ATK_PHY), 3);
        buff.OPerationData.LastTime = "";
        buff.ExcuteCMD(p, L(E0), 201);
        Assert.Equal(5, E0.BuffComp.Buffs[0].LastTime);      // the buff's own time
    }

    [Fact]
    public void Hurt_FollowsCritRestraintDecreaseBlockImmunityAndSharing()
    {
        Battle();
        UnitPropData p = Hero.AttributeComp.Prop, e = E0.AttributeComp.Prop;
        Transform pool = BattleUIManager.Instance.m_UiPoolContainer;
        BaseCommand hit = Cmd<BaseCommand>(1, 1, 0, prop: (int)P.CUR_HP);   // 1 x ATK: 100
        // Hit returns the HP that u loses to one hit of 1 x ATK attributed to the given skill.
        Func<Unit, int, float> Hit = (u, skill) => { float hp = Hp(u); hit.ExcuteCMD(p, L(u), skill); return hp - Hp(u); };
        p.SetBaseProp(P.CRI_RATE_PHY, 1);
        Assert.Equal(150, Hit(E0, 101));                      // the card's factor 1.5
        Assert.NotNull(pool.Find("Prefab_Crit"));
        p.SetBaseProp(P.CRI_RATE_PHY, 0);
        p.SetBaseProp(P.RESTRAIN_CAREER, (float)EnumLibrary.CardProfession.CAREER_SUPPORTER);
        p.SetBaseProp(P.RESTRAIN_EXTRA_HURT, 50);
        p.SetBaseProp(P.RESTRAIN_EXTRA_HURT_PERCENT, 0.3f);
        Assert.Equal(180, Hit(E1, 101));                      // 100 + 50 + 30% of 100
        Assert.Equal(100, Hit(E0, 101));                      // a fighter
        e.SetBaseProp(P.DECREASE_HURT_PERCENT, 0.2f);
        e.SetBaseProp(P.BLOCK_RATE, 1);
        e.SetBaseProp(P.BLOCK_HURT_PERCENT, 0.5f);
        e.SetBaseProp(P.BLOCK_MAX_DAMAGE, 30);
        Assert.Equal(50, Hit(E0, 101), 3);                    // 80, 40 of it blocked, at most 30
        // Resetting E0's block cap to 0 stops blocking, leaving 80 after the 20 % decrease.
        Cmd<CommandResetMaxBlockDemage>(1, 0, prop: (int)P.BLOCK_MAX_DAMAGE).ExcuteCMD(e, L(E0), 201);
        Assert.Equal(80, Hit(E0, 101), 3);

        // Each buff id equals its state type, so each Add below sets that state.
        foreach (int state in new[] { 8, 9, 10, 12 }) BuffConfig.dic[state] = new BuffConfig { id = state, type = 1, lastTime = 9, stateType = state };
        E1.BuffComp.Add(8, E1.UID, 1, 9);                     // immune to normal attacks
        Assert.Equal(0, Hit(E1, 101));
        Assert.NotNull(pool.Find("Prefab_Immune"));
        Assert.Equal(180, Hit(E1, 201));
        E1.BuffComp.Add(9, E1.UID, 1, 9);                     // and to skills
        Assert.Equal(0, Hit(E1, 201));
        E0.BuffComp.Add(10, E0.UID, 1, 9);                    // invincible
        Assert.Equal(0, Hit(E0, 201));
        E0.BuffComp.Buffs.Clear();
        E1.BuffComp.Buffs.Clear();
        foreach (Unit u in L(E0, E1)) u.BuffComp.Add(12, u.UID, 1, 9);   // shared hurt
        float hp = Hp(E1);
        Assert.Equal(40, Hit(E0, 101), 3);                    // E0's 80 split in two
        Assert.Equal(hp - 40, Hp(E1), 3);
    }

    [Fact]
    public void TargetSelector_PicksByAoeTypeWithinReachUpToTargetNum()
    {
        Battle();
        TargetSelectorConfig single = TargetSelectorConfig.dic[1], circle = TargetSelectorConfig.dic[2];
        Assert.Empty(Sel(single));                            // nobody within ATK_DISTANCE
        Assert.Equal(L(E1), Sel(single, E1));                 // around a bullet's target
        Near(E0, Hero);
        // E1, 2.5 units along z from E0, is still within reach of circle selector 2.
        Near(E1, E0, 0, 2.5f);
        Assert.Equal(L(E0), Sel(single));
        Assert.Equal(2, Sel(circle).Count);
        // targetNum caps how many units are picked; this changes the config object held in the
        // dictionary.
        circle.targetNum = 1;
        Assert.Single(Sel(circle));
        // AOE_ALL with OwnSide returns both heroes in slot order.
        TargetSelectorConfig all = new TargetSelectorConfig { aOEType = TargetSelector.AOE_ALL, targetType = TargetType.OwnSide };
        Assert.Equal(L(Hero, Archer), Sel(all));
        // NotBeTarget takes E0 out of selection, so the single selector finds nobody.
        E0.StateComp.NotBeTarget = true;
        Assert.Empty(Sel(single));
    }
}
