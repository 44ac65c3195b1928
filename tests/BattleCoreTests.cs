/*
 * Tests the battle core end to end with xunit against the engine stubs. Reset clears the engine,
 * the battle singletons and table loading. Battle rebuilds stage 101's scene from the leader lists
 * and runs one frame, after which the tests expect both sides' units to exist. Tests advance time
 * with EngineLoop's frame and seconds calls or RunUntil. They change units through their property,
 * state, steering and AI components, then check the battle state, UI objects found by path under
 * BattleUIManager, and lines captured by LogCapture. Because the managers are process-wide
 * singletons, Battle or Reset must run before anything reads UnitManager or GameData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleCoreTests
{
    /// <summary>
    /// Looked up again on each access rather than cached, so it never holds a UnitManager from
    /// before a Reset.
    /// </summary>
    internal static UnitManager UM { get { return UnitManager.GetInstance(); } }
    /// <summary>
    /// Read through UnitManager on every use; the kill and relive checks rely on dead units leaving
    /// this list and revived ones returning to it.
    /// </summary>
    static List<Unit> Heroes { get { return UM.GetInitLeftHeros(); } }
    static List<Unit> Enemies { get { return UM.GetInitRightMonsters(); } }

    // Engine and the battle's singletons fresh, the tables loaded as GameApp loads them.
    static void Reset()
    {
        // Engine state is reset first, then each manager's own Destroy runs, and only then are the
        // remaining statics cleared by reflection.
        Startup.Reset();
        UM.Destroy();
        BattleConditionManager.GetInstance().Destroy();
        BattleStatisticalManager.GetInstance().Destroy();
        LEventManager.GetInstance().Destroy();
        // Nulls the static m_Instance of each of these four types, so none of their state from an
        // earlier test survives.
        foreach (Type t in new[] { typeof(CountdownManager), typeof(NewMapStageModel), typeof(GameData), typeof(EffectManager) }) Startup.Static(t, "m_Instance", null);
        // Clearing IsLoaded lets the config files load again for this test instead of being
        // skipped.
        Startup.Static(typeof(ConfigFiles), "IsLoaded", false);
        Startup.Static(typeof(CommandLibrary), "Instance", null);
        BattleApp.BattleModel = BattleModel.Model_Story;
        // Parses the GameData table asset from the "GameData" bundle by calling
        // ExecuteThreadedWork directly, so GameData.Instance is filled before Battle edits any
        // table.
        new ExcelParseWorker((GameDataScriptable)Startup.Bundle("GameData").Load("GameData", typeof(GameDataScriptable))).ExecuteThreadedWork();
    }

    // The Battle scene as the example builds it: stage 101 with the given pass condition, the two
    // heroes against the stage's first `enemies` monsters; `tables` changes the tables before it.
    internal static BattleApp Battle(string cond = "", int enemies = 2, Action tables = null)
    {
        Reset();
        // Crit is zeroed before `tables` runs, so a tables callback could still set a card's crit
        // back.
        foreach (CardPropertyItem card in GameData.Instance.CardInfoDictionary.Values) card.CritRate = 0;   // no chance in the numbers
        // The callback runs after the tables are parsed but before the stage, the leader lists and
        // the scene read them; the avatar tips test adds tip rows here.
        if (tables != null) tables();
        ResManager.GetInstance().RegisteResourcesPackage("uiPrefab", Startup.Bundle("uiPrefab"));
        ((StageItem)GameData.Instance.StageDictionary[101]).PassCondition = cond;
        NewMapStageModel.GetInstance().FightStageId = 101;
        NewMapStageModel.GetInstance().FightMode = 1;
        NewMapStageModel.GetInstance().FightChpterId = 1;
        // Both heroes fight; the first test expects ids 1001 and 1002 in that order.
        Leader.Instance.CardList = new ArrayList(Leader.Instance.AllHeroList);
        // Only the first `enemies` monsters of the stage's list are used; GetRange throws if the
        // stage has fewer than that.
        Leader.Instance.EnemyList = MapStageConfig.dic[101].CreateEnemyList().GetRange(0, enemies);
        // The UI tree is UIRoot/BattleUi/PoolContainer; Ui() later finds paths under
        // BattleUIManager.Instance's transform, which sits on BattleUi.
        GameObject ui = new GameObject("BattleUi");
        ui.transform.parent = new GameObject("UIRoot").transform;
        GameObject pool = new GameObject("PoolContainer");
        pool.transform.parent = ui.transform;
        ui.AddComponent<BattleUIManager>().m_UiPoolContainer = pool.transform;
        BattleApp app = new GameObject("BattleApp").AddComponent<BattleApp>();
        // A camera tagged MainCamera is placed at z = -10 before the first frame runs.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // The single frame is what the tests rely on to bring the battle into Combat, with units,
        // life bars and skill bars in place before Battle returns.
        EngineLoop.RunFrame();
        return app;
    }

    internal static bool RunUntil(Func<bool> done, float seconds)
    {
        // Allows up to seconds × 30 frames (3 → 90 frames) and checks `done` before each frame;
        // the result is the last check, so a condition that turns true on the final frame still
        // counts.
        for (int i = 0; i < seconds * 30 && !done(); i++) EngineLoop.RunFrame();
        return done();
    }

    /// <summary>
    /// Only the base CUR_HP is set, with no frame run; the tests expect death, the KO mark and the
    /// win or fail judgment to follow at once from this.
    /// </summary>
    static void Kill(Unit u) { u.AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, 0); }
    internal static float Hp(Unit u) { return u.AttributeComp.Prop.GetRealProp(UnitPropType.CUR_HP); }
    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path fails here with a
    /// NullReferenceException rather than a false assertion.
    /// </summary>
    static GameObject Ui(string path) { return BattleUIManager.Instance.transform.Find(path).gameObject; }

    // Everyone but the given units stands still and casts nothing.
    internal static void Freeze(params Unit[] except)
    {
        // Sets OutOfControl on every unit, including false on the units passed in, so it also
        // releases them; with no arguments every unit is held.
        foreach (Unit u in UM.GetAllUnits()) u.StateComp.OutOfControl = Array.IndexOf(except, u) < 0;
    }

    [Fact]
    public void TheBattleSceneFightsFromTheLeaderListsToItsResult()
    {
        using LogCapture log = new LogCapture();
        // One enemy only, so the fight can end within RunUntil's 80-second budget.
        BattleApp app = Battle("", 1);
        Assert.Equal(new[] { 1001, 1002 }, Heroes.ConvertAll(u => u.AttributeComp.Prop.Config.id));
        Assert.Equal(UnitSideType.Right, Enemies[0].AttributeComp.Prop.Side);
        Assert.NotNull(Heroes[0].LifeBar);
        Assert.NotNull(Heroes[0].SkillProgressBar);
        Assert.Equal(BattleApp.BattleState.Combat, app.aBattleState);
        Unit enemy = Enemies[0];
        float x = enemy.GetPosition().x;
        Assert.True(RunUntil(() => app.aBattleState != BattleApp.BattleState.Combat, 80));
        Assert.Equal(BattleApp.BattleState.Win, app.aBattleState);
        // The enemy is either gone or has moved left toward the heroes before the battle ended.
        Assert.True(enemy == null || enemy.GetPosition().x < x);
        log.InOrder("[TriggerSkill]");
        Assert.Empty(Enemies);
        // The result is logged exactly once, even though further frames may run after the state
        // leaves Combat.
        Assert.Equal(1, log.Count("[Result]"));
    }

    [Fact]
    public void StageConditionShowsProgressAndFailsInCombat()
    {
        using LogCapture log = new LogCapture();
        // With no hero death allowed, killing one hero must fail the battle at once, during
        // combat, with no frame run.
        BattleApp app = Battle("10#0");
        Assert.False(Ui("Battle_Ui_Condition/Sprite_CondFail").activeSelf);
        Assert.Equal("我方阵亡人数不超过：0", Ui("Battle_Ui_Condition").GetComponentInChildren<UILabel>().text);
        Kill(Heroes[0]);
        Assert.True(Ui("Battle_Ui_Condition/Sprite_CondFail").activeSelf);
        Assert.Equal(BattleApp.BattleState.Fail, app.aBattleState);
        Assert.Equal(1, log.Count("[Result]"));
    }

    [Theory]
    [InlineData("7#0#1", false)]   // at least one active skill: none used
    [InlineData("7#1#1", true)]    // at most one: none used
    [InlineData("8#1", false)]     // last kill by an active skill: it was not
    [InlineData("8#0", true)]
    [InlineData("9#3", false)]     // combo of 3 not reached
    [InlineData("10#1", true)]     // one hero death allowed
    public void Conditions_AreJudgedAtWin(string cond, bool win)
    {
        BattleApp app = Battle(cond);
        // Only the one-death case kills a hero, and it does so before the enemies die, so the
        // death count is already set when the win is judged.
        if (cond == "10#1") Kill(Heroes[0]);
        foreach (Unit u in Enemies) Kill(u);
        Assert.Equal(win ? BattleApp.BattleState.Win : BattleApp.BattleState.Fail, app.aBattleState);
        Assert.True(Ui(win ? "Battle_Ui_Condition/Sprite_CondSuccess" : "Battle_Ui_Condition/Sprite_CondFail").activeSelf);
    }

    [Fact]
    public void Conditions_ComboCountsHitsInsideTheWindowAndTimeLimitFailsAtTimeUp()
    {
        BattleApp app = Battle("9#2");
        // With every unit held, only the hits dealt by hand below count toward the combo.
        Freeze();
        EngineLoop.RunSeconds(3);
        Unit enemy = Enemies[0];
        HurtInfo hit = new HurtInfo { Attacker = Heroes[0].AttributeComp.Prop, Target = enemy, HurtType = HurtType.HURT_NORMAL, Value = 1 };
        enemy.ReceiveHurt(hit);
        // Waiting just past ComboTime breaks the chain, so the next hit starts a new combo of one
        // and does not make two.
        EngineLoop.RunSeconds(BattleApp.ComboTime + 0.1f);
        Assert.False(app.IsCombo);
        enemy.ReceiveHurt(hit);
        Assert.False(Ui("Battle_Ui_Condition/Sprite_CondSuccess").activeSelf);
        enemy.ReceiveHurt(hit);
        // The second hit inside the window reaches the two-hit target and shows the success
        // sprite, while the battle goes on.
        Assert.True(Ui("Battle_Ui_Condition/Sprite_CondSuccess").activeSelf);

        // A second Battle in the same test replaces the scene and all singletons; here the
        // time-limit condition must end the battle in Fail within a 3-second budget.
        app = Battle("1#2");
        Assert.True(RunUntil(() => app.aBattleState != BattleApp.BattleState.Combat, 3));
        Assert.Equal(BattleApp.BattleState.Fail, app.aBattleState);
        Assert.True(Ui("Battle_Ui_Condition/Sprite_CondFail").activeSelf);
    }

    [Fact]
    public void DeathsEndTheBattleOnceAndTimeUpIsGameOverThenJudged()
    {
        using LogCapture log = new LogCapture();
        BattleApp app = Battle();
        foreach (Unit u in Enemies) Kill(u);
        Assert.Equal(BattleApp.BattleState.Win, app.aBattleState);
        // After a Win, killing all heroes still shows their KO marks but changes neither the state
        // nor the number of results.
        foreach (Unit u in Heroes) Kill(u);
        Assert.True(Ui("UnitAvatar0").GetComponent<BattleUnitAvatar>().m_KO.activeSelf);
        Assert.Equal(BattleApp.BattleState.Win, app.aBattleState);
        Assert.Equal(1, log.Count("[Result]"));

        app = Battle();
        // The countdown is restarted by hand with a short time, so time runs out within the one
        // second waited and the battle is judged Fail.
        CountdownManager.GetInstance().Init(0.5f, 1f);
        CountdownManager.GetInstance().Start();
        EngineLoop.RunSeconds(1);
        Assert.Equal(BattleApp.BattleState.Fail, app.aBattleState);
        // The LogCapture spans both battles, so the second result makes the count 2.
        Assert.Equal(2, log.Count("[Result]"));
    }

    [Fact]
    public void EventsAndCountdown()
    {
        Reset();
        LEventManager em = LEventManager.GetInstance();
        List<string> calls = new List<string>();
        LEvent.EventHandler b = e => calls.Add("b");
        LEvent.EventHandler a = null;
        // Handler a removes both itself and b while the first dispatch is running.
        a = e => { calls.Add("a"); em.RemoveEventListener("x", a); em.RemoveEventListener("x", b); };
        em.AddEventListener("x", a);
        em.AddEventListener("x", a);
        em.AddEventListener("x", b);
        em.DispatchEvent(new LEvent("x"));
        em.DispatchEvent(new LEvent("x"));
        // Over the two dispatches, a runs exactly once although it was added twice, b runs once,
        // and neither runs on the second dispatch.
        Assert.Equal(new[] { "a", "b" }, calls);
        em.AddEventListener("y", b);
        // RemoveEventListener with only the type drops every listener for it, so dispatching "y"
        // adds nothing.
        em.RemoveEventListener("y");
        em.DispatchEvent(new LEvent("y"));
        Assert.Equal(2, calls.Count);

        CountdownManager cd = CountdownManager.GetInstance();
        cd.Init(2f, 0.5f);
        int ticks = 0, ups = 0;
        cd.RegisterCallback(new CountdownManager.OnTickCallback(() => ticks++));
        em.AddEventListener(TimeEvent.TIME_UP, e => ups++);
        // UpdateX is called by hand after each frame; before Start the remaining time must stay at
        // the full 2 seconds.
        for (int i = 0; i < 10; i++) { EngineLoop.RunFrame(0.25f); cd.UpdateX(); }
        Assert.Equal(2f, cd.RemainTime);
        cd.Start();
        // 0.25 s steps: ticks at 0.5, 1 and 1.5; at 2 time is up (no tick) and it pauses
        for (int i = 0; i < 20; i++) { EngineLoop.RunFrame(0.25f); cd.UpdateX(); }
        Assert.Equal(3, ticks);
        Assert.Equal(1, ups);
    }

    [Fact]
    public void PauseStopsUnitsCountdownAndBarsUntilResume()
    {
        BattleApp app = Battle();
        Unit enemy = Enemies[0], hero = Heroes[0];
        // The second enemy is moved one unit from the hero, so the active skill has a target
        // within reach when it is cast.
        Enemies[1].SteeringComp.SetPosition(hero.GetPosition() + Vector3.right);
        // ChangeCdByPercent(1) fills the cooldown, so TriggerActiveSkill can cast at once and the
        // cast bar starts to fill.
        hero.SkillComp.GetActiveSkill().ChangeCdByPercent(1);
        hero.SkillComp.TriggerActiveSkill();
        EngineLoop.RunFrames(5);
        app.Pause();
        Vector3 at = enemy.GetPosition();
        float left = CountdownManager.GetInstance().RemainTime;
        UISlider cast = hero.SkillProgressBar.GetComponent<UISlider>();
        float casted = cast.value;
        EngineLoop.RunSeconds(1);
        // One second of paused frames must leave enemy movement, the countdown and the cast bar
        // exactly where they were.
        Assert.True(app.IsPause);
        Assert.Equal(at, enemy.GetPosition());
        Assert.Equal(left, CountdownManager.GetInstance().RemainTime);
        Assert.Equal(casted, cast.value);
        app.Resume();
        EngineLoop.RunSeconds(0.5f);
        // Half a second after Resume, all three must have moved on again.
        Assert.NotEqual(at, enemy.GetPosition());
        Assert.True(CountdownManager.GetInstance().RemainTime < left);
        Assert.True(cast.value > casted);
    }

    [Fact]
    public void TauntOnlyNormalAttacksAtTheTaunterThenBackToNearest()
    {
        Battle();
        Unit hero = Heroes[0], taunter = Enemies[1];
        EngineLoop.RunFrame();
        // With no taunt, the pathing target is the nearest enemy as AssistTool picks it.
        Assert.Same(AssistTool.GetNearestTarget(hero), hero.PathingComp.Target);
        hero.AiComp.ChangeActionModel(EnumLibrary.ActionModel.BE_SNEER_MODEL, taunter, 0.5f);
        EngineLoop.RunFrame();
        Assert.Same(taunter, hero.PathingComp.Target);
        // While taunted, skill 101 may still be triggered and skill 201 may not, and target
        // finding returns only the taunter.
        Assert.True(hero.AiComp.CurModel.CanTriggerThisSkill(hero.SkillComp.GetSkillById(101)));
        Assert.False(hero.AiComp.CurModel.CanTriggerThisSkill(hero.SkillComp.GetSkillById(201)));
        Assert.Equal(new List<Unit> { taunter }, hero.AiComp.FindTargets(UM.GetAllUnits(), null));
        EngineLoop.RunSeconds(0.6f);
        // The 0.5-second taunt has run out after 0.6 s, and the AI is back on nearest-target
        // attacks.
        Assert.IsType<AttackNearestModel>(hero.AiComp.CurModel);

        // a nearer enemy within reach is passed over for the taunter
        Freeze(hero);
        Enemies[0].SteeringComp.SetPosition(hero.GetPosition() + Vector3.right);
        taunter.SteeringComp.SetPosition(hero.GetPosition() + 2 * Vector3.forward);
        float near = Hp(Enemies[0]), hp = Hp(taunter);
        // A duration of -1 keeps the taunt going after a full second; it only ends once the
        // taunter is removed from UnitManager.
        hero.AiComp.ChangeActionModel(EnumLibrary.ActionModel.BE_SNEER_MODEL, taunter, -1f);
        EngineLoop.RunSeconds(1);
        Assert.IsType<BeSneerModel>(hero.AiComp.CurModel);
        Assert.True(Hp(taunter) < hp);
        // The enemy one unit away keeps its HP, while the taunter two units away takes the hits.
        Assert.Equal(near, Hp(Enemies[0]));
        UM.RemoveUnit(taunter);
        EngineLoop.RunFrames(2);
        Assert.IsType<AttackNearestModel>(hero.AiComp.CurModel);
    }

    [Fact]
    public void DashRushWhirlAndLineSpinMoveInsideTheArea()
    {
        Battle();
        Unit hero = Heroes[0], enemy = Enemies[0];
        Freeze(hero);
        hero.AiComp.ChangeActionModel(EnumLibrary.ActionModel.DASH_MODEL, 10f, enemy);
        // Starting the dash puts the pushed enemy out of control until WhenSkillEnd releases it.
        Assert.True(enemy.StateComp.OutOfControl);
        float gap = enemy.GetPosition().x - hero.GetPosition().x;
        EngineLoop.RunSeconds(3);
        // After 3 s the enemy is pushed toward the area edge, and the gap to the hero is unchanged
        // to three decimals, so both moved together and stopped at the edge.
        Assert.InRange(enemy.GetPosition().x, 7.5f, BattleApp.AreaHalfWidth);
        Assert.Equal(gap, enemy.GetPosition().x - hero.GetPosition().x, 3);
        hero.AiComp.WhenSkillEnd(null);
        Assert.False(enemy.StateComp.OutOfControl);
        Assert.IsType<AttackNearestModel>(hero.AiComp.CurModel);

        Freeze(hero);
        hero.SteeringComp.SetPosition(new Vector3(-6, 0, 0));
        hero.AiComp.ChangeActionModel(EnumLibrary.ActionModel.RUSH_MODEL, 5f, 1f, 0.5f, 0f, enemy);
        EngineLoop.RunSeconds(0.4f);
        // For the first 0.4 s of the rush the hero has not moved from x = -6.
        Assert.Equal(-6f, hero.GetPosition().x);
        EngineLoop.RunSeconds(4);
        // The rush ends with one unit of distance (radii excluded) between hero and enemy, and
        // that enemy becomes the only target found.
        Assert.Equal(1f, AssistTool.CalculateDistance(hero, enemy), 2);
        Assert.Equal(new List<Unit> { enemy }, hero.AiComp.FindTargets(UM.GetAllUnits(), null));

        hero.SteeringComp.SetPosition(new Vector3(-6, 0, 0));
        hero.AiComp.ChangeActionModel(EnumLibrary.ActionModel.WHIRL_PEG_TOP_MODEL, 2f, 1f);
        EngineLoop.RunSeconds(0.5f);
        // Half a second into the whirl the hero has moved about one unit to the right (-6 → -5).
        Assert.Equal(-5f, hero.GetPosition().x, 1);
        EngineLoop.RunSeconds(0.6f);
        Assert.IsType<AttackNearestModel>(hero.AiComp.CurModel);

        Unit archer = Heroes[1];
        Freeze(archer);
        // The archer is placed on the enemy's z line, so a rightward sweep passes through the
        // enemy.
        archer.SteeringComp.SetPosition(new Vector3(0, 0, enemy.GetPosition().z));
        BaseSkill skill = archer.SkillComp.GetSkillById(102);
        archer.AiComp.ChangeActionModel(EnumLibrary.ActionModel.LINE_PEG_TOP_MODEL, 6f, Vector3.right, skill,
            skill.SkillEditorConfig.BulletConfig[0], TargetSelectorConfig.dic[1]);
        EngineLoop.RunSeconds(3);
        Assert.InRange(archer.GetPosition().x, 7.5f, BattleApp.AreaHalfWidth);
        Assert.True(Hp(enemy) < enemy.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX));
        // The enemy takes damage from the sweep, and its last attacker is recorded as the archer.
        Assert.Equal(archer.UID, enemy.StatistilcalComp.LastAttackerUid);
    }

    [Fact]
    public void AssistToolPicksByTypePriorityAndDistance()
    {
        Battle();
        Unit a = Heroes[0], b = Heroes[1], e0 = Enemies[0], e1 = Enemies[1];
        a.SteeringComp.SetPosition(new Vector3(-2, 0, -1.5f));
        b.SteeringComp.SetPosition(new Vector3(-2, 0, 0));
        e0.SteeringComp.SetPosition(new Vector3(2, 0, -1.5f));
        e1.SteeringComp.SetPosition(new Vector3(2, 0, 0));
        UnitPropData pa = a.AttributeComp.Prop;
        bool done = false;
        // Results keep UnitManager's order: enemies for OppositeSide, and enemies then friends
        // including the caster for All.
        Assert.Equal(new List<Unit> { e0, e1 }, AssistTool.GetUnitsByTargetType(TargetType.OppositeSide, pa, ref done));
        Assert.Equal(new List<Unit> { b }, AssistTool.GetUnitsByTargetType(TargetType.FriendSide, pa, ref done));
        // The ref flag stays false for side-wide types and is set only by the Own lookup.
        Assert.False(done);
        Assert.Equal(new List<Unit> { a }, AssistTool.GetUnitsByTargetType(TargetType.Own, pa, ref done));
        Assert.True(done);
        Assert.Equal(new List<Unit> { e0, e1, a, b }, AssistTool.GetUnitsByTargetType(TargetType.All, pa, ref done));

        // radius 0.5: a-e0 gap 3
        Assert.Equal(3f, AssistTool.CalculateDistance(a, e0), 3);
        // A Vector2 point is compared with the unit's x and z: a sits at (-2, z -1.5), the point
        // at (0, -1.5), so 2 minus the 0.5 radius gives 1.5.
        Assert.Equal(1.5f, AssistTool.CalculateDistance(a, new Vector2(0, -1.5f)), 3);
        // e1 is left out: the centre distance from a is √(4² + 1.5²) ≈ 4.27, and minus both radii
        // that is about 3.27, outside the 0..3 range.
        Assert.Equal(new List<Unit> { e0 }, AssistTool.GetRolesByDistance(0, 3, new List<Unit> { e0, e1 }, a));
        Assert.Same(e0, AssistTool.GetNearestTarget(a));
        e0.StateComp.NotBeTarget = true;
        // A unit marked NotBeTarget is skipped, so the next nearest enemy is picked.
        Assert.Same(e1, AssistTool.GetNearestTarget(a));

        List<Unit> all = new List<Unit> { e0, e1 };
        e1.AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, 500);
        Assert.Same(e1, AssistTool.GetUnitByTargetPriority(a, StateSelectPriority.AnyState, ProfessionSelectPriority.AnyProfession, NormalSelectPriority.HpValueLowest, all, Vector2.zero));
        // With e1 at 500 HP, e1 has the lowest HP value and the full-health e0 the highest HP
        // percent.
        Assert.Same(e0, AssistTool.GetUnitByTargetPriority(a, StateSelectPriority.AnyState, ProfessionSelectPriority.AnyProfession, NormalSelectPriority.HpPercentHighest, all, Vector2.zero));
        e1.StateComp.ChangeState(UnitStateType.FuKong);
        // no assassin among them: the profession filter falls back to the state-filtered set
        Assert.Same(e1, AssistTool.GetUnitByTargetPriority(a, StateSelectPriority.FuKong, ProfessionSelectPriority.Assassin, NormalSelectPriority.Farthest, all, new Vector2(2, -1.5f)));
        // e1 is also picked first when the state filter asks for units casting an active skill,
        // measured as farthest from e0's spot.
        Assert.Same(e1, AssistTool.GetUnitByTargetPriority(a, StateSelectPriority.ActiveSkill, ProfessionSelectPriority.AnyProfession, NormalSelectPriority.Farthest, all, new Vector2(2, -1.5f)));
        // No hit has been dealt yet in this battle, so the last-attacker priority finds nobody.
        Assert.Null(AssistTool.GetUnitByTargetPriority(a, StateSelectPriority.AnyState, ProfessionSelectPriority.AnyProfession, NormalSelectPriority.LastAttacker, all, Vector2.zero));

        GameObject root = new GameObject("Slots");
        foreach (string n in new[] { "L_1X1", "R_2X3", "BODY_HEAD", "Other" })
        {
            GameObject go = new GameObject(n);
            go.transform.parent = root.transform;
            // Only names whose second character is '_' get a PositionPoint: L_1X1 and R_2X3, but
            // not BODY_HEAD or Other.
            if (n[1] == '_') go.AddComponent<PositionPoint>();
        }
        Dictionary<int, PositionPoint> slots = AssistTool.FindPositionPoints(root.transform);
        // The two points are keyed 1 and 15 in this order; only the anchor name BODY_HEAD is
        // found, and Other matches neither lookup.
        Assert.Equal(new[] { 1, 15 }, new List<int>(slots.Keys));
        Assert.Equal(new[] { "BODY_HEAD" }, new List<string>(AssistTool.FindModelAnchors(root.transform).Keys));
    }

    [Fact]
    public void PoFangYingZhiChangeStatesAndReliveBringsTheDeadBack()
    {
        Battle();
        Unit hero = Heroes[0], e0 = Enemies[0], e1 = Enemies[1];
        Run(new CommandPoFang(), hero, e0);
        Run(new CommandYingZhi(), hero, e1);
        Assert.Equal(UnitStateType.PoFang, e0.StateComp.CurState.State);
        Assert.Equal(UnitStateType.YingZhi, e1.StateComp.CurState.State);
        Assert.False(e0.StateComp.CanAct());
        EngineLoop.RunSeconds(1.2f);
        // The PoFang state stops e0 from acting for less than 1.2 s.
        Assert.True(e0.StateComp.CanAct());

        Kill(hero);
        Assert.True(hero.StateComp.GetDeadState());
        Assert.DoesNotContain(hero, Heroes);
        // Relive is run with parameters 50 and 0.1 on the dead hero, which must bring it back to
        // 150 HP, into the hero list and out of the dead state.
        Run(new CommandRelive(), hero, hero, 50, 0.1f);
        Assert.Equal(150f, Hp(hero));
        Assert.Contains(hero, Heroes);
        Assert.False(hero.StateComp.GetDeadState());
    }

    [Fact]
    public void Rules_AnimationStepsEventTimesSlowSegmentAndTimers()
    {
        BattleApp app = Battle();
        Freeze();
        Unit hero = Heroes[0];
        List<string> seen = new List<string>();
        int frame = 0;
        AnimationData a = new AnimationData { Name = "skill0", LifeTime = 1, EventTime = new List<float> { 0, 0.5f }, SpeedDatas = new List<SpeedData> { new SpeedData(0.2f, 0.6f, 0.5f, 0) } };
        AnimationData b = new AnimationData { Name = "skill1", EventTime = new List<float> { 0.3f } };
        // Callbacks that run inside Play record frame 0, since `frame` is only moved on by the
        // loop below.
        hero.AnimationComp.Play(new List<AnimationData> { a, b }, st => seen.Add("s" + st + "@" + frame), t => seen.Add("e" + t + "@" + frame));
        int once = 0;
        app.TimerMgr.AddTimer(0.5f, new NormlTimerEvent { CallbackEvent = () => once++ }, TimerType.Once);
        app.TimerMgr.AddTimer(2.5f, new NormlTimerEvent { CallbackEvent = () => once++ }, TimerType.Once);
        // The 16 frames of 0.125 s cover 2 s.
        for (frame = 1; frame <= 16; frame++) EngineLoop.RunFrame(0.125f);
        // 0.2..0.6 of step 0 runs at half speed: 0.5 is reached at 0.75 s, the step ends at 1.375 s
        Assert.Equal(new[] { "s0@0", "e0@0", "e0.5@6", "s1@11", "e0.3@14" }, seen);
        Assert.False(hero.AnimationComp.IsPlaying);
        // The 0.5-second timer has fired once; the 2.5-second timer has not fired by 2 s.
        Assert.Equal(1, once);
        app.Pause();
        EngineLoop.RunSeconds(1);
        // Another paused second would take the time to 3 s, yet the 2.5-second timer still has not
        // fired, so timers do not advance while paused.
        Assert.Equal(1, once);
    }

    [Fact]
    public void Rules_HpStaysInRangeDeathHappensOnceControlBreaksTheCastAndTheAvatarTipsTellIt()
    {
        // Tip rows are added through the tables callback, so the avatar reads them when the scene
        // is built.
        Battle("", 2, () =>
        {
            GameData.Instance.AvatarTipsDictionary[3] = new AvatarTipsItem { Profession = 1, Type = 3, Content = "Broken" };
            GameData.Instance.AvatarTipsDictionary[4] = new AvatarTipsItem { Profession = 1, Type = 4, Content = "Held" };
            GameData.Instance.AvatarTipsDictionary[5] = new AvatarTipsItem { Profession = 1, Type = 1, Content = "Lost" };
        });
        Unit hero = Heroes[0];
        UILabel tips = Ui("UnitAvatar0").GetComponent<BattleUnitAvatar>().m_TipsContent;
        UnitPropData p = hero.AttributeComp.Prop;
        p.SetBaseProp(UnitPropType.CUR_HP, 5000);
        // HP is capped at HP_MAX: setting 5000 reads back as 1000.
        Assert.Equal(1000f, Hp(hero));
        // A cast whose targets walked out of reach before the hit is broken with the missing-target tip.
        Freeze(hero);
        BaseSkill active = hero.SkillComp.GetActiveSkill();
        active.Config.breakSkillNoTarget = true;
        hero.SteeringComp.SetPosition(Enemies[0].GetPosition() + Vector3.left);
        active.ChangeCdByPercent(1);
        hero.SkillComp.TriggerActiveSkill();
        // Moving every enemy 50 units right after the cast starts leaves the hit with no target in
        // reach.
        foreach (Unit e in Enemies) e.SteeringComp.SetPosition(e.GetPosition() + Vector3.right * 50);
        Assert.True(RunUntil(() => hero.AiComp.CurSkill == null, 3));
        Assert.Equal("Lost", tips.text);
        // The broken cast deals no damage; the first enemy stays at full HP.
        Assert.Equal(Enemies[0].AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX), Hp(Enemies[0]));
        hero.SteeringComp.SetPosition(Enemies[0].GetPosition() + Vector3.left);
        active.ChangeCdByPercent(1);
        hero.SkillComp.TriggerActiveSkill();
        Assert.NotNull(hero.AiComp.CurSkill);
        hero.StateComp.ChangeState(UnitStateType.YingZhi);
        // Entering YingZhi ends the cast that is running at once, with no frame run.
        Assert.Null(hero.AiComp.CurSkill);
        Assert.Equal("Broken", tips.text);
        hero.StateComp.ChangeState(UnitStateType.PoFang);
        Assert.Equal("Held", tips.text);
        int deaths = 0;
        LEventManager.GetInstance().AddEventListener(UnitEvent.DEAD, e => deaths++);
        p.SetBaseProp(UnitPropType.CUR_HP, -5);
        p.SetBaseProp(UnitPropType.CUR_HP, 10);
        p.SetBaseProp(UnitPropType.CUR_HP, 0);
        // Going to -5 kills the hero; setting 10 and then 0 afterwards raises no second DEAD
        // event.
        Assert.Equal(1, deaths);
        Assert.Equal("I fall...", tips.text);
        hero.StateComp.ChangeState(UnitStateType.YingZhi);
        // A control state set after death does not bring the unit out of the dead state.
        Assert.True(hero.StateComp.GetDeadState());
        EngineLoop.RunSeconds(2);
        Assert.Null(UM.GetUnitByUID(p.Uid));
        // Two seconds after death the unit can no longer be found by UID, but its property data is
        // still held by UnitManager.
        Assert.Same(p, UM.GetData(p.Uid));
    }

    /// <summary>
    /// Wraps a command with the two given parameters and runs it by `by` on one target.
    /// </summary>
    static void Run(BaseCommand cmd, Unit by, Unit target, float p1 = 0, float p2 = 0)
    {
        cmd.OPerationData = new OperationDataConfigItem { Parameter1 = p1, Parameter2 = p2 };
        cmd.ExcuteCMD(by.AttributeComp.Prop, new List<Unit> { target }, 101);
    }
}
