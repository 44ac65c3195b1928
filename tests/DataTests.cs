/*
 * Tests the table parser by running ExcelParseWorker synchronously on a GameDataScriptable, loaded
 * from the GameData bundle or built in memory. Each test clears the singletons and static config
 * dictionaries through ResetData, edits or adds rows, calls Run, then checks GameData, the static
 * config dictionaries, Leader.AllHeroList and the CommandLibrary. AbortingCommand lets a test stop
 * the worker from inside command construction. This shows how far parsing gets before it halts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Built by CommandLibrary from its class name: aborts the running worker while a card's commands are built.
public class AbortingCommand : BaseCommand
{
    /// <summary>
    /// Must be set before parsing reaches an operation whose command class is AbortingCommand. If
    /// it is null, the constructor throws instead of aborting.
    /// </summary>
    public static ExcelParseWorker Worker;
    public AbortingCommand() { Worker.AbortThreadedWork(); }
}

public class DataTests
{
    /// <summary>
    /// Drops the GameData, Leader and CommandLibrary singletons and the ConfigFiles flag, and
    /// empties the two static dictionaries the worker fills. Without this, rows from an earlier
    /// test would mix into the next parse.
    /// </summary>
    static void ResetData()
    {
        Set(typeof(GameData), "m_Instance", null);
        Set(typeof(Leader), "m_Instance", null);
        Set(typeof(CommandLibrary), "Instance", null);
        Set(typeof(ConfigFiles), "IsLoaded", false);
        MapStageConfig.dic.Clear();
        BuffConfig.dic.Clear();
    }

    static void Set(System.Type type, string field, object value)
    {
        // Finds only static non-public fields. A public or misspelled name makes GetField return
        // null and the call throw.
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    // The tables as GameApp reads them: GameDataScriptable from the GameData bundle.
    static GameDataScriptable Bundle()
    {
        AssetBundle bundle = AssetBundle.CreateFromFile(Application.streamingAssetsPath + "/res/GameData.assetbundle");
        return (GameDataScriptable)bundle.Load("GameData", typeof(GameDataScriptable));
    }

    static void Run(GameDataScriptable datas)
    {
        new ExcelParseWorker(datas).ExecuteThreadedWork();
    }

    static CardPropertyItem Card(GameDataScriptable d, int id)
    {
        // First throws when no card has the id.
        return d.CardInfoDictionary.First(c => c.CardId == id);
    }

    // The worker's thread and the hand-back to the main thread run through GameApp.LoadExcelData in StartupTests.
    [Fact]
    public void EveryTableLandsInGameDataUnderItsKey()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable datas = Bundle();
        // A second row for skill 101 replaces the first: the name becomes "Again" and the count
        // stays 4.
        datas.SkillDictionary.Add(new SkillInfoItem { SkillId = 101, SkillName = "Again", SkillType = 1, ExcuteId = 101 });
        datas.PrivilegeDictionary.Add(new VipPrivilege { number = 1 });
        Run(datas);

        Assert.Equal("Again", GameData.Instance.SkillDictionary[101].SkillName);
        Assert.Equal(4, GameData.Instance.SkillDictionary.Count);
        Assert.Equal(4, GameData.Instance.CardInfoDictionary.Count);
        Assert.IsType<StageItem>(GameData.Instance.StageDictionary[101]);
        Assert.IsType<TargetSelectorItem>(GameData.Instance.TargetSelectorDictionary[2]);
        Assert.IsType<StepGroupInfoItem>(GameData.Instance.StepGroupDictionary[1]);
        Assert.IsType<VipPrivilege>(GameData.Instance.PrivilegeDictionary[0]);
        Assert.Equal("attack", GameData.Instance.SkillEditorDictionary[102].ActionName);
        Assert.IsType<WndLayoutItem>(GameData.Instance.WndLayoutDictionary["buzhen"]);
        Assert.Equal(5f, BuffConfig.dic[1].lastTime);
        Assert.Equal(new[] { 2001, 2002 }, MapStageConfig.dic[101].monsterIds);
    }

    [Fact]
    public void HeroCardsBecomeRoleCardsWithSkillsAndCommands()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = Bundle();
        // Skills 301 (type 6) and 302 (type 4) become card 1001's tasks. The three added cards are
        // expected to stay out of AllHeroList, which remains 1001 and 1002.
        d.SkillDictionary.Add(new SkillInfoItem { SkillId = 301, SkillType = 6 });
        d.SkillDictionary.Add(new SkillInfoItem { SkillId = 302, SkillType = 4 });
        Card(d, 1001).TaskList = "301#302";
        d.CardInfoDictionary.Add(new CardPropertyItem { CardId = 1036, UnitType = 2, Nian = 1, SkillList = "101" });
        d.CardInfoDictionary.Add(new CardPropertyItem { CardId = 1037, UnitType = 1, Nian = 0, SkillList = "101" });
        d.CardInfoDictionary.Add(new CardPropertyItem { CardId = 1038, UnitType = 1, Nian = 1, SkillList = "101" });
        // The level 7 shows up as the first skill's SkillMaxLevel. The junk entries in CardList
        // and EnemyList are expected to be cleared by the parse.
        Leader.Instance.Level = 7;
        Leader.Instance.CardList.Add(new RoleCardInfo());
        Leader.Instance.EnemyList.Add(new RoleCardInfo());
        Run(d);

        List<RoleCardInfo> heroes = Leader.Instance.AllHeroList;
        Assert.Equal(new[] { 1001, 1002 }, heroes.Select(h => h.CardId));
        RoleCardInfo a = heroes[0];
        Assert.Equal("hero_a", a.ModelName);
        Assert.Equal(UnitType.Hero, a.Type);
        // Table skills 101 and 201 come before tasks 301 and 302. Only 201 is inactive, and 201
        // and 301 form the study list. Skill 201 gets two level-1 commands, while 301, which has
        // no ExcuteId, gets none.
        Assert.Equal(new[] { 101, 201, 301, 302 }, a.CardSkillInfo.Select(s => s.SkillId));
        Assert.Equal(new[] { true, false, true, true }, a.CardSkillInfo.Select(s => s.IsActive));
        Assert.Equal(new[] { 201, 301 }, a.StudySkillList);
        Assert.Equal(7, a.CardSkillInfo[0].SkillMaxLevel);
        Assert.Equal(2, a.GetSkillInfoById(201).Commands.Count);
        Assert.All(a.GetSkillInfoById(201).Commands, c => Assert.Equal(1, c.CommandLevel));
        Assert.Empty(a.GetSkillInfoById(301).Commands);
        a.CurLevel = 3;
        // At level 3, card 1001's fight value is 1100.
        Assert.Equal(1100, a.GetFightValue());
        Assert.Empty(Leader.Instance.CardList);
        Assert.Empty(Leader.Instance.EnemyList);

        // Parsing again rebuilds the hero list rather than appending, leaving 2 heroes.
        Run(d);
        Assert.Equal(2, Leader.Instance.AllHeroList.Count);
    }

    static BulletEditorConfigItem Bullet(int id, string res, float show, float explore, string ext, int step = 0)
    {
        // Every bullet explodes with "boom". CurActionStep defaults to step 0.
        return new BulletEditorConfigItem { BulletId = id, BulletResName = res, BulletShowTime = show, ExploreDelayTime = explore, ExtParams = ext, CurActionStep = step, ExploreRes = "boom" };
    }

    static SkillStepItem Step(float last, float slowStart = 0, float slowEnd = 0, params EffectEditorConfigItem[] effects)
    {
        // Fixed playback factor 0.5 and acceleration 2. The slow window's start and end come from
        // the arguments.
        return new SkillStepItem { LastTime = last, ActionDelayTime = slowStart, SlowEndTime = slowEnd, PlayFrameFactor = 0.5f, SpeedAccelerate = 2, EffectList = effects.ToList() };
    }

    static EffectEditorConfigItem Effect(float delay, string ext)
    {
        return new EffectEditorConfigItem { EffectName = "fx", DelayTime = delay, ExtParams = ext };
    }

    [Fact]
    public void SkillEditorRowsBecomeEffectsAndAnimationData()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = ScriptableObject.CreateInstance<GameDataScriptable>();
        // Ext "1110#snd" is expected to become ShowAreaType 1, reversed, sound "snd".
        EffectEditorConfigItem own = Effect(0.5f, "1110#snd");
        // The EmptyEffect bullet's ext yields an attack effect and an explode effect. The attack
        // effect has delay 0.2 (its show time), rotation Y 90, sound "hit" and ext "2101#hit". The
        // explode effect has rotation Z 45, sound "boom" and a 3-second life. Its show time
        // becomes the explode delay 0.5, and it moves to step 1.
        BulletEditorConfigItem melee = Bullet(1, "EmptyEffect", 0.2f, 0.5f, "2101#0|90|0|hit#0|0|45|boom");
        BulletEditorConfigItem arrow = Bullet(2, "arrow", 0.3f, 0.9f, "1");
        BulletEditorConfigItem empty = Bullet(0, "", 0.7f, 0.7f, "2", 1);
        SkillEditorProtocol row = new SkillEditorProtocol { SkillId = 7, ActionName = "skill", ActionStepNum = 2 };
        row.ConfigList.Add(Step(1f, 0.1f, 0.4f, own));
        row.ConfigList.Add(Step(2f));
        row.BulletConfig.AddRange(new[] { melee, empty, arrow });
        row.ShakeConfig.Add(new ShakeEditorConfigItem { ActionStep = 1, StartShakeTime = 0.25f });
        row.ShakeConfig.Add(new ShakeEditorConfigItem { ActionStep = 2, StartShakeTime = 0.5f });
        d.SkillEditorDictionary.Add(row);
        Run(d);

        Assert.Same(row, GameData.Instance.SkillEditorDictionary[7]);
        EffectEditorConfigItem attack = melee.BulletAttackEffect;
        Assert.Equal(0.2f, attack.DelayTime);
        Assert.Equal(0.5f, melee.BulletShowTime);
        Assert.Equal(1, melee.CurActionStep);
        Assert.Equal(new object[] { 90f, "hit", 1, false, "2101#hit" }, new object[] { attack.RotationY, attack.SoundName, attack.ShowAreaType, attack.IsReverse, attack.ExtParams });
        Assert.Contains(attack, row.ConfigList[1].EffectList);
        EffectEditorConfigItem boom = melee.BulletExploreEffect;
        Assert.Equal(new object[] { 45f, "boom", 1, 3f }, new object[] { boom.RotationZ, boom.SoundName, boom.ShowAreaType, boom.LifeTime });
        Assert.Null(empty.BulletAttackEffect);
        Assert.DoesNotContain(arrow.BulletAttackEffect, row.ConfigList[0].EffectList);
        Assert.Equal(new object[] { 1, true, "snd" }, new object[] { own.ShowAreaType, own.IsReverse, own.SoundName });

        // Action "skill" with two steps yields animations skill0 and skill1. Step 0's events,
        // sorted, are 0.25 (first shake), 0.3 and 0.9 (arrow) and 0.5 (own effect). Step 1's
        // events merge duplicates into 0.2, 0.5 and 0.7.
        Assert.Equal(new[] { "skill0", "skill1" }, row.AnimationData.Select(a => a.Name));
        Assert.Equal(AnimationName.AnimationType.skill1, row.AnimationData[1].NameEnum);
        Assert.Equal(new[] { 0.25f, 0.3f, 0.5f, 0.9f }, row.AnimationData[0].EventTime);
        Assert.Equal(new[] { 0.2f, 0.5f, 0.7f }, row.AnimationData[1].EventTime);
        Assert.Equal(2f, row.AnimationData[1].LifeTime);
        // Only step 0 has a slow window, so only it gets a SpeedData.
        SpeedData speed = Assert.Single(row.AnimationData[0].SpeedDatas);
        Assert.Equal(new[] { 0.1f, 0.4f, 0.5f, 2f }, new[] { speed.ActionDelayTime, speed.SlowEndTime, speed.PlayFrameFactor, speed.SpeedAccelerate });
        Assert.Empty(row.AnimationData[1].SpeedDatas);
        // The id 0 bullet is removed and the rest reordered, arrow before melee.
        Assert.Equal(new[] { arrow, melee }, row.BulletConfig);
    }

    [Fact]
    public void SkillEditor_OtherActionsFoldTheirStepsIntoOneAnimationAndIdleGetsNone()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = ScriptableObject.CreateInstance<GameDataScriptable>();
        EffectEditorConfigItem late = Effect(0.6f, "1");
        // Any other action folds both steps into one "attack" animation with lifetime 0 and merged
        // events 0.1, 0.2, 0.3, 0.4, 0.6. Step 1's effect moves into step 0's list, and the id 0
        // bullet is removed.
        SkillEditorProtocol row = new SkillEditorProtocol { SkillId = 8, ActionName = "attack", ActionStepNum = 2 };
        row.ConfigList.Add(Step(1f, 0.1f, 0.3f, Effect(0.1f, "1")));
        row.ConfigList.Add(Step(1f, 0.4f, 0.8f, late));
        row.BulletConfig.Add(Bullet(-1, "slash", 0.2f, 0.4f, "9"));
        row.BulletConfig.Add(Bullet(0, "", 0.9f, 0.95f, "9"));
        row.ShakeConfig.Add(new ShakeEditorConfigItem { ActionStep = 2, StartShakeTime = 0.3f });
        d.SkillEditorDictionary.Add(row);
        // An idle action gets no animation data.
        d.SkillEditorDictionary.Add(new SkillEditorProtocol { SkillId = 9, ActionName = "idle0", ActionStepNum = 1, ConfigList = { Step(1f) } });
        Run(d);

        AnimationData data = Assert.Single(row.AnimationData);
        Assert.Equal(new object[] { "attack", AnimationName.AnimationType.attack, 0f }, new object[] { data.Name, data.NameEnum, data.LifeTime });
        Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.6f }, data.EventTime);
        Assert.Equal(2, data.SpeedDatas.Count);
        Assert.Equal(3, row.ConfigList[0].EffectList.Count);
        Assert.Contains(late, row.ConfigList[0].EffectList);
        Assert.Equal(0, row.BulletConfig.Single().CurActionStep);
        Assert.Empty(GameData.Instance.SkillEditorDictionary[9].AnimationData);
    }

    [Fact]
    public void CommandLibraryBuildsEachOperationsCommand()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = Bundle();
        d.EquipDictionary.Add(new EquipInfoItem { ItemId = 5001, ExcudeId = 201 });
        Run(d);
        CommandLibrary lib = CommandLibrary.GetIntance();

        // Operation 202 builds a CommandIntervalShoot and a plain BaseCommand. Each command gets
        // its own copy of the operation row, so setting Parameter1 to 9 leaves a later GetCommand
        // at 0.2.
        List<BaseCommand> cmds = lib.GetCommand(202);
        Assert.IsType<CommandIntervalShoot>(cmds[0]);
        Assert.Equal(typeof(BaseCommand), cmds[1].GetType());
        Assert.Equal(new[] { 3, 202 }, new[] { cmds[0].Cid, cmds[0].OPid });
        Assert.NotSame(lib.GetOperationDataById(202)[0], cmds[0].OPerationData);
        cmds[0].OPerationData.Parameter1 = 9f;
        Assert.Equal(0.2f, lib.GetCommand(202)[0].OPerationData.Parameter1);

        List<BaseCommand> buffed = lib.GetCommand(201);
        // In operation 201, only the first command carries buff 1, and the second is the CUR_HP
        // property add. Id 0 gives an empty list, while unknown id 999 gives null.
        Assert.Same(BuffConfig.dic[1], buffed[0].BuffInfo);
        Assert.Null(buffed[1].BuffInfo);
        Assert.Empty(lib.GetCommand(0));
        Assert.Null(lib.GetCommand(999));

        BaseCommand hit = Assert.Single(lib.GetCommandByExcuteTime(202, EnumLibrary.CommandExcuteTime.EXCUTE_HIT));
        Assert.Equal(new[] { 5, 0 }, new[] { hit.OPerationData.ExcuteTime, hit.CommandIndex });
        Assert.Equal(1, lib.GetBaseCommandByBuffId(201, 1).BuffInfo.id);
        Assert.Null(lib.GetBaseCommandByBuffId(201, 2));
        Assert.Null(lib.GetBaseCommandByBuffId(999, 1));
        Assert.Same(buffed[1], lib.GetPropertyAddCommandByOpId(buffed, UnitPropType.CUR_HP));
        Assert.Null(lib.GetPropertyAddCommandByOpId(buffed, UnitPropType.HP_MAX));
        // Equip 5001 runs operation 201, so it returns both of that operation's commands.
        Assert.Equal(new[] { 201, 201 }, lib.GetBaseCommandListByEquipId(5001).Select(c => c.OPid));
    }

    [Fact]
    public void ConfigsLoadOnceAndTutorialTablesSplitTheirLists()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = Bundle();
        // Ext entries split on '#' into key=value pairs, and a bare key maps to an empty string.
        d.SkillDictionary.Single(s => s.SkillId == 202).ExtConfig = "BulletTargetSelectorId=1#IsLastSkill";
        Run(d);
        ConfigFiles.Load();
        UnitConfig unit = UnitConfig.dic[1002];
        Assert.True(unit.isRemote);
        Assert.Equal(6f, unit.props[UnitPropType.ATK_DISTANCE]);
        Assert.Equal(1000f, unit.props[UnitPropType.HP_MAX]);
        Assert.Equal(new[] { 102, 202 }, unit.skillIds);
        SkillConfig skill = SkillConfig.dic[202];
        Assert.Equal(EnumLibrary.SkillType.SKILL_ACTIVE, skill.type);
        Assert.Equal("1", skill.extConfigs["BulletTargetSelectorId"]);
        Assert.Equal("", skill.extConfigs[SkillExtType.IsLastSkill]);
        Assert.Equal(new[] { 1, 2 }, new[] { skill.skillTargetSelector, skill.cmdTargetSelector });
        Assert.Equal(TargetType.OppositeSide, TargetSelectorConfig.dic[2].targetType);
        Assert.Equal(3f, TargetSelectorConfig.dic[2].aOEParam1);

        // A second Load is a no-op while the flag is set, so skill 202 survives its removal from
        // GameData.
        GameData.Instance.SkillDictionary.Remove(202);
        ConfigFiles.Load();
        Assert.True(SkillConfig.dic.ContainsKey(202));

        DialogueConfig.Load();
        StepConfig.Load();
        StepGroupConfig.Load();
        // The tutorial tables split list fields into arrays and ext into a dictionary. Empty
        // fields give empty collections rather than null.
        Assert.Equal(new[] { 1, 2 }, StepGroupConfig.dic[1].steps);
        StepConfig step = StepConfig.dic[2];
        Assert.Equal(new[] { "UnitAvatar0" }, step.markednessWidgets);
        Assert.Equal("1001", step.ext["eng_full_id"]);
        Assert.Equal(HandleType.EngFullHandler, step.enterHandler);
        Assert.Empty(StepConfig.dic[1].markednessWidgets);
        Assert.Empty(StepConfig.dic[1].ext);
        Assert.True(DialogueConfig.dic[2].isRight);
        Assert.Equal("bust_a", DialogueConfig.dic[1].bust);
    }

    [Fact]
    public void Abort_StopsBetweenCardsAndBeforeTheNextTable()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = Bundle();
        // "AbortingCommand, Tests" is resolved by name, so building skill 301's commands for card
        // 1001 aborts the worker mid-parse.
        d.CommandDictionary.Add(new CommandDataConfigItem { CId = 9, ExcuteClass = "AbortingCommand, Tests" });
        d.OperationDictionary.Add(new OperationDataConfigItem { OPId = 301, ExcuteCMDId = 9, Type = 1 });
        d.SkillDictionary.Add(new SkillInfoItem { SkillId = 301, SkillType = 2, ExcuteId = 301 });
        Card(d, 1001).TaskList = "301";
        ExcelParseWorker worker = new ExcelParseWorker(d);
        AbortingCommand.Worker = worker;
        worker.ExecuteThreadedWork();

        // The card in progress still lands with its 3 skills, and both card rows are stored. Later
        // tables such as the target selectors and map stages stay empty.
        RoleCardInfo hero = Assert.Single(Leader.Instance.AllHeroList);
        Assert.Equal(3, hero.CardSkillInfo.Count);
        Assert.Equal(2, GameData.Instance.CardInfoDictionary.Count);
        Assert.Equal(0, GameData.Instance.TargetSelectorDictionary.Count);
        Assert.Empty(MapStageConfig.dic);

        TestHost.Reset();
        ResetData();
        worker = new ExcelParseWorker(Bundle());
        // Aborting before ExecuteThreadedWork stops it before the first table, so nothing is
        // parsed.
        worker.AbortThreadedWork();
        worker.ExecuteThreadedWork();
        Assert.Empty(GameData.Instance.SkillDictionary);
        Assert.Empty(BuffConfig.dic);
    }

    [Fact]
    public void RepeatedIds_ALaterCommandRowWinsAndOperationRowsOfOneIdAddUp()
    {
        TestHost.Reset();
        ResetData();
        GameDataScriptable d = Bundle();
        // A later command row with CId 3 replaces the bundle's, so operation 202 builds a
        // CommandShoot. Both rows of operation 102 are kept in order, with ExcuteTime 4 then 5.
        d.CommandDictionary.Add(new CommandDataConfigItem { CId = 3, ExcuteClass = "CommandShoot" });
        Run(d);

        Assert.IsType<CommandShoot>(CommandLibrary.GetIntance().GetCommand(202)[0]);
        Assert.Equal(new[] { 4, 5 }, CommandLibrary.GetIntance().GetOperationDataById(102).Select(o => o.ExcuteTime));
    }
}
