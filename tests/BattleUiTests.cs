using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using Xunit;

// The Battle scene as the example host builds it, on the GameData bundle's tables.
public static class BattleUiHost
{
    public static GameObject Ui;

    public static void Reset()
    {
        TestHost.Reset();
        foreach (System.Type t in new[] { typeof(GameData), typeof(Leader), typeof(UnitManager), typeof(NewMapStageModel), typeof(CountdownManager),
            typeof(BattleConditionManager), typeof(LEventManager), typeof(BattleStatisticalManager), typeof(EffectManager), typeof(SkyArenaMenuModel),
            typeof(ArenaBattleChooseRivalModel), typeof(WorldBossModel), typeof(AlertView), typeof(CacheManager), typeof(SceneManager) })
        {
            FieldInfo f = t.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic) ?? t.GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic);
            f.SetValue(null, null);
        }
        typeof(CommandLibrary).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(ConfigFiles).GetField("IsLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        TutorialManager.Instance = null;
        MarkednessManager.Instance = null;
        BattleUIManager.AutoBattleVIPLevel = 1;
        BattleUIManager.SkipBattleVIPLevel = 3;
        SystemConfig.APPSTORE_OPEN_SHIELD = false;
        SceneManager.Instance.Init(null);
        mainLuaState.L = new LuaState();
        mainLuaState.L.DoString("function gobal_sendNotification(v, n, b) view, note, body = v, n, b end function gobal_sendNewHandOperationData(d) guide = d end");
        AssetBundle data = AssetBundle.CreateFromFile(Application.streamingAssetsPath + "/res/GameData.assetbundle");
        new ExcelParseWorker((GameDataScriptable)data.Load("GameData", typeof(GameDataScriptable))).ExecuteThreadedWork();
        ResManager.GetInstance().RegisteResourcesPackage("uiPrefab", AssetBundle.CreateFromFile(Application.streamingAssetsPath + "/res/uiPrefab.assetbundle"));
        Leader.Instance.CardList = new ArrayList(Leader.Instance.AllHeroList);
        Leader.Instance.EnemyList = MapStageConfig.dic[101].CreateEnemyList();
        NewMapStageModel.GetInstance().FightStageId = 101;
        NewMapStageModel.GetInstance().FightMode = 1;
        NewMapStageModel.GetInstance().FightChpterId = 2;
        BattleApp.BattleModel = BattleModel.Model_Story;
        Leader.Instance.Level = 1;
        Leader.Instance.VIPLevel = 0;
        GameData.Instance.WorldBossSkillsDictionary[0] = new WorldBossSkills { bossAvatarId = "3001" };
    }

    public static BattleUIManager Start(params DriveData[] drives)
    {
        new GameObject("BattleApp").AddComponent<BattleApp>();
        GameObject root = new GameObject("UIRoot");
        Ui = new GameObject("BattleUi");
        Ui.transform.parent = root.transform;
        GameObject pool = new GameObject("PoolContainer");
        pool.transform.parent = Ui.transform;
        BattleUIManager ui = Ui.AddComponent<BattleUIManager>();
        ui.m_UiPoolContainer = pool.transform;
        if (drives.Length > 0)
        {
            Ui.AddComponent<BattleTutorialController>().driveDatas = new List<DriveData>(drives);
        }
        EngineLoop.RunFrame();
        return ui;
    }

    public static Transform Find(string path)
    {
        return Ui.transform.Find(path);
    }

    public static void Click(string path)
    {
        GameObject go = Find(path).gameObject;
        UIEventListener.Get(go).onClick(go);
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static string Alert()
    {
        return GameObject.Find("UIRoot/tips_fankui_zidong").GetComponentInChildren<UILabel>().text;
    }

    public static Unit Hero()
    {
        return UnitManager.GetInstance().GetInitLeftHeros()[0];
    }

    public static object Lua(string name)
    {
        return mainLuaState.L[name];
    }
}

public class BattleUiTests
{
    static BattleApp App { get { return BattleApp.Instance; } }

    [Theory]
    [InlineData(BattleModel.Model_Story, 1, 1, "")]
    [InlineData(BattleModel.Model_Story, 1, 2, "Battle_Button_Pause Battle_Button_Automatic Battle_Button_Skip")]
    [InlineData(BattleModel.Model_Challenge, 2, 1, "Battle_Button_Pause Battle_Button_Automatic")]
    [InlineData(BattleModel.Model_Tower, 1, 2, "Battle_Button_Pause Battle_Button_Automatic")]
    [InlineData(BattleModel.Model_Arena, 1, 2, "Battle_Ui_Top_SkyArena Battle_Button_Automatic")]
    [InlineData(BattleModel.Model_WorldBoss, 1, 2, "Battle_Ui_Top_WorldBoss Battle_Button_Automatic")]
    [InlineData(BattleModel.Model_GuildBoss, 1, 2, "Battle_Button_Automatic")]
    [InlineData(BattleModel.Model_AutoBattle, 1, 2, "")]
    public void Job1_TheScreenPerMode(BattleModel mode, int fightMode, int chapter, string views)
    {
        BattleUiHost.Reset();
        BattleApp.BattleModel = mode;
        NewMapStageModel.GetInstance().FightMode = fightMode;
        NewMapStageModel.GetInstance().FightChpterId = chapter;
        BattleUiHost.Start();
        Assert.Equal(new Vector3(-86, -300, 0), BattleUiHost.Find("UnitAvatar0").localPosition);
        Assert.Equal(new Vector3(86, -300, 0), BattleUiHost.Find("UnitAvatar1").localPosition);
        Assert.Equal("1001", BattleUiHost.Get<UISprite>("UnitAvatar0/Sprite_Avatar").spriteName);
        Assert.Equal("01:30", BattleUiHost.Get<UILabel>("Battle_Ui_Countdown/Label").text);
        Assert.False(BattleUiHost.Find("Prefab_HitsXn").gameObject.activeSelf);
        Assert.NotNull(BattleUiHost.Find("Prefab_Flights/SpriteText_FlightHits"));
        Assert.NotNull(BattleUiHost.Find("Battle_PassiveSkillTips"));
        string all = "Battle_Button_Pause Battle_Button_Automatic Battle_Button_Skip Battle_Ui_Top_SkyArena Battle_Ui_Top_WorldBoss";
        foreach (string view in all.Split(' '))
        {
            Assert.Equal(views.Contains(view), BattleUiHost.Find(view) != null);
        }
    }

    [Fact]
    public void Job1_ArenaLadderAndWorldBossHeaders()
    {
        BattleUiHost.Reset();
        Leader.Instance.PlayerName = "Me";
        Leader.Instance.Avartor = 1002;
        ArenaBattleChooseRivalModel.GetInstance().fighter_name = "Rival";
        ArenaBattleChooseRivalModel.GetInstance().fighter_head = 2001;
        ArenaBattleChooseRivalModel.GetInstance().enemyGs = 35;
        BattleApp.BattleModel = BattleModel.Model_Ladder;
        BattleUiHost.Start();
        Assert.Equal("Me", BattleUiHost.Get<UILabel>("Battle_Ui_Top_SkyArena/Container_LeftSide/Label_Name").text);
        Assert.Equal("Rival", BattleUiHost.Get<UILabel>("Battle_Ui_Top_SkyArena/Container_RightSide/Label_Name").text);
        Assert.Equal("1002", BattleUiHost.Get<UISprite>("Battle_Ui_Top_SkyArena/Container_LeftSide/Sprite_Border0/Sprite_Avatar").spriteName);
        Assert.Equal("2001", BattleUiHost.Get<UISprite>("Battle_Ui_Top_SkyArena/Container_RightSide/Sprite_Border0/Sprite_Avatar").spriteName);
        Assert.Equal("9572 9570 9570 9570", Digits("Battle_Ui_Top_SkyArena/Container_LeftSide/Container_Power"));
        Assert.Equal("9583 9585", Digits("Battle_Ui_Top_SkyArena/Container_RightSide/Container_Power"));

        BattleUiHost.Reset();
        BattleApp.BattleModel = BattleModel.Model_WorldBoss;
        BattleUIManager ui = BattleUiHost.Start();
        Assert.Equal("3001", BattleUiHost.Get<UISprite>("Battle_Ui_Top_WorldBoss/Container_Icon/Sprite_Icon").spriteName);
        ui.RefreshWorldBossPowerBar(0.25f);
        ui.RefreshWorldBossDamage(47);
        Assert.Equal(0.25f, BattleUiHost.Get<UISlider>("Battle_Ui_Top_WorldBoss/Container_HP").value);
        Assert.Equal("9584 9587", Digits("Battle_Ui_Top_WorldBoss/Container_Damage"));
    }

    static string Digits(string path)
    {
        List<string> names = new List<string>();
        foreach (UISprite s in BattleUiHost.Find(path).GetComponentsInChildren<UISprite>())
        {
            names.Add(s.spriteName);
        }
        return string.Join(" ", names);
    }

    [Fact]
    public void Job2_MenuPausesResumesAndQuits()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start();
        GameObject menu = BattleUiHost.Find("Battle_Ui_Menu").gameObject;
        Assert.False(menu.activeSelf);
        BattleUiHost.Click("Battle_Button_Pause");
        Assert.True(App.IsPause && menu.activeSelf);
        BattleUiHost.Click("Battle_Ui_Menu/Button_GoOn");
        Assert.False(App.IsPause || menu.activeSelf);
        BattleUiHost.Click("Battle_Ui_Menu/Button_Quit");
        Assert.Null(BattleApp.Instance);
        Assert.Equal(SceneManager.Instance.MainSceneName, SceneManager.Instance.TargetScene);
    }

    [Fact]
    public void Job3_AutoBattleByLevelOrVipKeptInPrefs()
    {
        BattleUiHost.Reset();
        PlayerPrefs.SetInt("IsAutoBattle", 1);
        BattleUiHost.Start();
        UISprite word = BattleUiHost.Get<UISprite>("Battle_Button_Automatic/Sprite_ArtWord");
        Assert.False(App.IsAutoBattle);
        BattleUiHost.Click("Battle_Button_Automatic");
        Assert.Equal("自动使用技能\n战队等级23或者VIP1开放", BattleUiHost.Alert());
        Assert.False(App.IsAutoBattle);
        Leader.Instance.VIPLevel = 1;
        BattleUiHost.Click("Battle_Button_Automatic");
        Assert.True(App.IsAutoBattle);
        Assert.Equal("9961", word.spriteName);
        Assert.True(BattleUiHost.Find("Battle_Button_Automatic/UI_ZhangDou_ZDZD").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("IsAutoBattle"));
        BattleUiHost.Click("Battle_Button_Automatic");
        Assert.False(App.IsAutoBattle);
        Assert.Equal("9962", word.spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("IsAutoBattle"));
    }

    [Fact]
    public void Job3_LadderForcesAutoBattleAndTheShieldZeroesGatesAfterTheButtons()
    {
        BattleUiHost.Reset();
        BattleApp.BattleModel = BattleModel.Model_Ladder;
        BattleUiHost.Start();
        Assert.True(App.IsAutoBattle);
        BattleUiHost.Click("Battle_Button_Automatic");
        Assert.Equal("天梯争霸赛中无法取消自动战斗", BattleUiHost.Alert());
        Assert.True(App.IsAutoBattle);

        BattleUiHost.Reset();
        SystemConfig.APPSTORE_OPEN_SHIELD = true;
        PlayerPrefs.SetInt("IsAutoBattle", 1);
        BattleUiHost.Start();
        Assert.False(App.IsAutoBattle);
        Assert.Equal(0, BattleUIManager.AutoBattleVIPLevel + BattleUIManager.SkipBattleVIPLevel);
        BattleUiHost.Click("Battle_Button_Automatic");
        Assert.True(App.IsAutoBattle);
    }

    [Fact]
    public void Job4_SkipWinsAtTimeScaleOne()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start();
        BattleUiHost.Click("Battle_Button_Skip");
        Assert.Equal("跳过本场战斗\n战队等级40或者VIP3开放", BattleUiHost.Alert());
        Assert.False(App.IsPause);
        Leader.Instance.Level = 40;
        Time.timeScale = 2;
        BattleUiHost.Click("Battle_Button_Skip");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(App.IsSkipBattle && App.IsPause);
        Assert.Equal("NewStageItem", BattleUiHost.Lua("view"));
        Assert.Equal(1, ((Dictionary<int, object>)BattleUiHost.Lua("body"))[1]);
    }

    [Theory]
    [InlineData("2000#9", true)]
    [InlineData("2001#9", false)]
    [InlineData("", true)]
    public void Job4_SkipNeedsOurPowerAtLeastTheStagesForFightMode(string recommend, bool skips)
    {
        BattleUiHost.Reset();
        Leader.Instance.VIPLevel = 3;
        if (recommend == "")
        {
            NewMapStageModel.GetInstance().FightStageId = 0;
        }
        else
        {
            ((StageItem)GameData.Instance.StageDictionary[101]).RecommendFightValue = recommend;
        }
        BattleUiHost.Start();
        BattleUiHost.Click("Battle_Button_Skip");
        Assert.Equal(skips, App.IsSkipBattle);
        if (!skips)
        {
            Assert.Equal("抱歉，只能为您跳过敌方战力低于我方的战斗", BattleUiHost.Alert());
        }
    }

    [Fact]
    public void Job5_CountdownAndConditionTexts()
    {
        BattleUiHost.Reset();
        BattleUIManager ui = BattleUiHost.Start();
        TweenColor tween = BattleUiHost.Get<TweenColor>("Battle_Ui_Countdown/Label");
        ui.RefreshCountdown(20);
        Assert.False(tween.enabled);
        ui.RefreshCountdown(19);
        Assert.True(tween.enabled);
        Assert.Equal("00:19", BattleUiHost.Get<UILabel>("Battle_Ui_Countdown/Label").text);
        ui.RefreshBattleConditionProgress(new List<int> { 3, 5 });
        Assert.Equal("在90秒内完成战斗( 3 / 5 )", BattleUiHost.Get<UILabel>("Battle_Ui_Condition/Label").text);
        Assert.False(BattleUiHost.Find("Battle_Ui_Condition/Sprite_CondSuccess").gameObject.activeSelf);
        ui.RefreshBattleConditionResult(false);
        Assert.True(BattleUiHost.Find("Battle_Ui_Condition/Sprite_CondFail").gameObject.activeSelf);
    }

    [Theory]
    [InlineData("7#0#0", "本次战斗不可发动必杀")]
    [InlineData("7#0#3", "必杀发动次数至少：3")]
    [InlineData("7#1#3", "必杀发动次数不超过：3")]
    [InlineData("8#1", "最后一个怪物必须被主动技能杀死")]
    [InlineData("8#0", "最后一个怪不能被主动技能杀死")]
    [InlineData("9#5", "连打目标：5")]
    [InlineData("10#2", "我方阵亡人数不超过：2")]
    public void Job5_ConditionTextPerType(string condition, string text)
    {
        BattleUiHost.Reset();
        ((StageItem)GameData.Instance.StageDictionary[101]).PassCondition = condition;
        BattleUiHost.Start().RefreshBattleConditionProgress(null);
        Assert.Equal(text, BattleUiHost.Get<UILabel>("Battle_Ui_Condition/Label").text);
    }

    [Fact]
    public void Job6_AvatarEffectsTapLongPressKoAndTips()
    {
        BattleUiHost.Reset();
        BattleUIManager ui = BattleUiHost.Start();
        Unit hero = BattleUiHost.Hero();
        GameObject avatar = BattleUiHost.Find("UnitAvatar0").gameObject;
        UIEventListener.Get(avatar).onClick(avatar);
        Assert.Equal("Not ready yet!", BattleUiHost.Get<UILabel>("UnitAvatar0/Tips/Label").text);
        hero.SkillComp.GetActiveSkill().ChangeCdByPercent(1);
        App.OpenAutoBattle();
        UIEventListener.Get(avatar).onClick(avatar);
        Assert.True(hero.SkillComp.GetActiveSkill().IsActive);
        App.CloseAutoBattle();
        UIEventListener.Get(avatar).onPress(avatar, true);
        EngineLoop.RunSeconds(0.6f);
        Assert.True(hero.Model.transform.Find("AoeArea").gameObject.activeSelf);
        UICamera.currentTouch.current = avatar;
        UIEventListener.Get(avatar).onPress(avatar, false);
        Assert.False(hero.Model.transform.Find("AoeArea").gameObject.activeSelf);
        Assert.False(hero.SkillComp.GetActiveSkill().IsActive);

        ui.RefreshHP(hero, 0.19f);
        Assert.True(BattleUiHost.Find("UnitAvatar0/Prefab_AvatarEffect/Effect_UI_2_New_LowHP_LZ").gameObject.activeSelf);
        Assert.Equal(0.19f, BattleUiHost.Get<UILifeBar>("UnitAvatar0/LifeBar").Value);
        ui.RefreshSP(hero, 1f);
        Assert.True(BattleUiHost.Find("UnitAvatar0/Prefab_AvatarEffect/Effect_UI_1_New_ENG_LZ").gameObject.activeSelf);
        Assert.True(BattleUiHost.Find("UnitAvatar0/Prefab_Eng_Full").gameObject.activeSelf);
        Assert.NotNull(BattleUiHost.Find("UnitAvatar0/Effect_DaJiMan"));
        ui.ShowTipsWhenDead(hero.AttributeComp.Prop);
        Assert.Equal("I fall...", BattleUiHost.Get<UILabel>("UnitAvatar0/Tips/Label").text);
        ui.ShowAvatarDeathEffect(hero.UID);
        Assert.True(BattleUiHost.Find("UnitAvatar0/Sprite_KO").gameObject.activeSelf);
        Assert.False(BattleUiHost.Find("UnitAvatar0/Prefab_Eng_Full").gameObject.activeSelf);
    }

    [Fact]
    public void Job7_PopupsAtTheUnitsScreenPosition()
    {
        BattleUiHost.Reset();
        BattleUIManager ui = BattleUiHost.Start();
        App.aBattleState = BattleApp.BattleState.Ready;
        Vector3 pos = new Vector3(1, 2, 0);
        ui.ShowDamage(123, pos, UnitSideType.Left);
        Transform damage = BattleUiHost.Find("PoolContainer/Prefab_DamageValue");
        Assert.Equal(new Vector3(100, 200, 0), damage.localPosition);
        Assert.Equal("9815 9816 9817", Digits("PoolContainer/Prefab_DamageValue"));
        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(230f, damage.localPosition.y, 0);
        EngineLoop.RunSeconds(0.4f);
        Assert.False(damage.gameObject.activeSelf);
        ui.ShowCrue(7, pos, true);
        Assert.Equal("9282", Digits("PoolContainer/Prefab_CureValue"));
        ui.ShowKO(pos);
        ui.ShowCrit(5, pos, true, UnitSideType.Right);
        ui.ShowDodge(pos);
        ui.ShowImmune(pos);
        ui.ShowDisrupt(pos);
        ui.ShowAssimilate(pos);
        ui.ShowSkillBreak(pos);
        ui.ShowCommonTextEffect(pos, "Prefab_Immune");
        ui.ShowReflect(9, pos, UnitSideType.Right);
        foreach (string name in "Prefab_K_O Prefab_Crit Prefab_Recovery Prefab_Immune Prefab_Disrupt Prefab_Assimilate Battle_Effect_SkillBreak".Split(' '))
        {
            Assert.True(BattleUiHost.Find("PoolContainer/" + name).gameObject.activeSelf, name);
        }
        Assert.Same(damage, BattleUiHost.Find("PoolContainer/Prefab_DamageValue"));
        Assert.True(damage.gameObject.activeSelf);

        int combos = 0;
        LEventManager.GetInstance().AddEventListener("combos", e => combos++);
        ui.ShowCombo(40);
        ui.ShowCombo(2);
        Assert.Equal(2, combos);
        Assert.Equal("9191", Digits("Prefab_HitsXn/Hits"));
        Assert.Equal("42", BattleUiHost.Get<UILabel>("Prefab_HitsXn/Damage").text);
        ui.ShowFuKong();
        Assert.True(BattleUiHost.Find("Prefab_Flights/SpriteText_Flight").gameObject.activeSelf);
        ui.HideFuKong();
        Assert.False(BattleUiHost.Find("Prefab_Flights/SpriteText_Flight").gameObject.activeSelf);
        ui.ShowFuKongBeHit();
        Assert.NotNull(BattleUiHost.Find("Prefab_Flights/SpriteText_FlightHits/Effect_Lightning"));
        EngineLoop.RunSeconds(4.1f);
        Assert.False(BattleUiHost.Find("Prefab_HitsXn").gameObject.activeSelf);
        Assert.False(BattleUiHost.Find("Prefab_Flights/SpriteText_FlightHits").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(BattleModel.Model_Story, "NewStageItem")]
    [InlineData(BattleModel.Model_Ladder, "arena_battle_choose_rival")]
    [InlineData(BattleModel.Model_Arena, "sky_arena_menu")]
    [InlineData(BattleModel.Model_Tower, "tower_battle")]
    [InlineData(BattleModel.Model_WorldBoss, "worldBoss")]
    [InlineData(BattleModel.Model_ThreeBrushes, "three_brushes")]
    [InlineData(BattleModel.Model_Maze, "maze")]
    public void Job8_EachModesResultNotification(BattleModel mode, string view)
    {
        BattleUiHost.Reset();
        BattleApp.BattleModel = mode;
        BattleUiHost.Start();
        App.Fail();
        Assert.Equal(view, BattleUiHost.Lua("view"));
        Assert.Equal("BATTLE_END", BattleUiHost.Lua("note"));
        Dictionary<int, object> body = (Dictionary<int, object>)BattleUiHost.Lua("body");
        Assert.Same(BattleStatisticalManager.GetInstance(), body[0]);
        Assert.Equal(0, body[1]);
    }

    [Fact]
    public void Job8_GuildBossReportsSignedBossesHpRoundedUpAndAutoBattleGoesHome()
    {
        BattleUiHost.Reset();
        BattleApp.BattleModel = BattleModel.Model_GuildBoss;
        ((RoleCardInfo)Leader.Instance.EnemyList[1]).CardSignId = 7;
        BattleUiHost.Start();
        UnitManager.GetInstance().GetInitRightMonsters()[1].AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, 12.2f);
        App.Win();
        Assert.Equal("guildBoss", BattleUiHost.Lua("view"));
        ArrayList bosses = (ArrayList)((Dictionary<int, object>)BattleUiHost.Lua("body"))[2];
        Hashtable boss = (Hashtable)Assert.Single(bosses);
        Assert.Equal("7", boss["id"]);
        Assert.Equal(13d, boss["val"]);

        BattleUiHost.Reset();
        BattleApp.BattleModel = BattleModel.Model_AutoBattle;
        BattleUiHost.Start();
        App.Win();
        Assert.Null(BattleApp.Instance);
        Assert.Null(BattleUiHost.Lua("view"));
        Assert.Equal(SceneManager.Instance.MainSceneName, SceneManager.Instance.TargetScene);
    }

    [Fact]
    public void Job9_LifeBarsCastBarsAndPassiveBanner()
    {
        BattleUiHost.Reset();
        BattleUIManager ui = BattleUiHost.Start();
        App.aBattleState = BattleApp.BattleState.Ready;
        Unit enemy = UnitManager.GetInstance().GetInitRightMonsters()[0];
        UILifeBar bar = enemy.LifeBar.GetComponent<UILifeBar>();
        Assert.Equal(1f, BattleUiHost.Hero().LifeBar.GetComponent<UILifeBar>().Alpha);
        Assert.Equal(0f, bar.Alpha);
        enemy.AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, enemy.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX) / 4);
        Assert.Equal(0.25f, bar.Value);
        EngineLoop.RunSeconds(1.9f);
        Assert.Equal(1f, bar.Alpha);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(0f, bar.Alpha);

        SkillProgressBar cast = BattleUiHost.Hero().SkillProgressBar;
        cast.Show(1f);
        EngineLoop.RunSeconds(0.2f);
        Assert.Null(cast.transform.Find("Prefab_BarShining"));
        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(0.5f, cast.GetComponent<UISlider>().value, 1);
        Assert.NotNull(cast.transform.Find("Prefab_BarShining"));
        EngineLoop.RunSeconds(0.6f);
        Assert.False(cast.gameObject.activeSelf);
        cast.Show(1f);
        cast.Break();
        Assert.False(cast.gameObject.activeSelf);
        Assert.True(BattleUiHost.Find("PoolContainer/Battle_Effect_SkillBreak").gameObject.activeSelf);

        ui.ShowPassiveSkillTips("1001", "Whirlwind");
        Transform tips = BattleUiHost.Find("Battle_PassiveSkillTips");
        Assert.Equal("Whirlwind", tips.Find("Label_SkillName").GetComponent<UILabel>().text);
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(new Vector3(-550, 208, 0), tips.localPosition);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new Vector3(-1150, 208, 0), tips.localPosition);
    }

    [Fact]
    public void PoolReusesViewsUpToItsLimitAndDropsDestroyedOnes()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start();
        Transform[] bars = new Transform[12];
        for (int i = 0; i < 12; i++)
        {
            bars[i] = PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10);
        }
        foreach (Transform bar in bars)
        {
            PoolTool.DespawnUI(bar);
        }
        EngineLoop.RunFrame();
        Assert.Equal(2, System.Array.FindAll(bars, b => b == null).Length);
        Assert.Same(bars[9], PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10));
        Assert.True(bars[9].gameObject.activeSelf);
        BattleUiHost.Reset();
        BattleUiHost.Start();
        Transform fresh = PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10);
        Assert.True(fresh != null && fresh.parent.name == "PoolContainer");
    }

    [Theory]
    [InlineData(1001, 6, "I fall...")]
    [InlineData(1001, 2, "Not ready yet!")]
    [InlineData(1002, 2, "")]
    [InlineData(1001, 4, "")]
    public void AvatarTipsPreferTheCardsOwnThenItsProfessions(int card, int kind, string tip)
    {
        BattleUiHost.Reset();
        int profession = card == 1001 ? 1 : 3;
        Assert.Equal(tip, BattleUIModel.GetInstance().GetAvatarTips(card, profession, kind));
    }
}
