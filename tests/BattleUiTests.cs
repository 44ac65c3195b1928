/*
 * Tests the battle screen's UI by building the whole game state in a shared static host. Before
 * each case the host wipes the singletons, reloads the data and UI prefab bundles and seeds a
 * default story battle on stage 101. Each test calls Reset, changes state such as the battle
 * model, level, VIP or stage row, then calls Start and reads the view tree by path under the
 * BattleUi object. Clicks go straight to UIEventListener and time moves through EngineLoop. Stub
 * Lua functions copy what the battle sends into Lua globals, so results can be read back. Reset
 * must run before Start, and Start before any path helper.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using Xunit;
using static BattleUiHost;

// The Battle scene as the example host builds it, on the GameData bundle's tables.
public static class BattleUiHost
{
    /// <summary>
    /// Root of the battle UI, assigned only by Start. Reset does not reassign it, so every path
    /// helper resolves against the previous battle's objects until Start runs again.
    /// </summary>
    public static GameObject Ui;

    /// <summary>
    /// Order matters: clear the engine and the singletons first, then reload the tables, then seed
    /// the leader and stage state that Start reads.
    /// </summary>
    public static void Reset()
    {
        TestHost.Reset();
        // Nulls every static field whose type is its own declaring type across the game assembly,
        // which covers the self-typed instance fields singletons keep. The next access then builds
        // a fresh one. Readonly and const fields are skipped because they cannot be set. Open
        // generic types are skipped because their static fields cannot be written without type
        // arguments.
        foreach (System.Type t in typeof(BattleApp).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral && !t.ContainsGenericParameters)
                    f.SetValue(null, null);
        // ConfigFiles loads only once per flag (see
        // ConfigsLoadOnceAndTutorialTablesSplitTheirLists in DataTests), so the flag is cleared to
        // make it read the freshly parsed tables.
        typeof(ConfigFiles).GetField("IsLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // AutoBattleGatesPrefsLadderAndShield expects both thresholds to sum to zero once the
        // shield is on. Restoring level 1 and 3 here keeps that from leaking into the next test.
        BattleUIManager.AutoBattleVIPLevel = 1;
        BattleUIManager.SkipBattleVIPLevel = 3;
        SystemConfig.APPSTORE_OPEN_SHIELD = false;
        SceneManager.Instance.Init(null);
        mainLuaState.L = new LuaState();
        // Defines the two global functions the game calls into Lua. They copy their arguments into
        // the globals view, note, body and guide, so Lua(name) can report the last notification.
        // The globals stay nil until a call happens.
        mainLuaState.L.DoString("function gobal_sendNotification(v, n, b) view, note, body = v, n, b end function gobal_sendNewHandOperationData(d) guide = d end");
        string res = Application.streamingAssetsPath + "/res/";
        // Runs the parser on the calling thread, so GameData, the config dictionaries and
        // Leader.AllHeroList are filled before the next line reads them.
        new ExcelParseWorker((GameDataScriptable)AssetBundle.CreateFromFile(res + "GameData.assetbundle").Load("GameData", typeof(GameDataScriptable))).ExecuteThreadedWork();
        ResManager.GetInstance().RegisteResourcesPackage("uiPrefab", AssetBundle.CreateFromFile(res + "uiPrefab.assetbundle"));
        // The team is a new list holding every parsed hero, so later edits to CardList leave
        // AllHeroList alone.
        Leader.Instance.CardList = new ArrayList(Leader.Instance.AllHeroList);
        Leader.Instance.EnemyList = MapStageConfig.dic[101].CreateEnemyList();
        // The default battle is story mode on stage 101, fight mode 1, chapter 2. TheScreenPerMode
        // expects Pause, Auto and Skip on this setup but none of them in chapter 1.
        NewMapStageModel.GetInstance().FightStageId = 101;
        NewMapStageModel.GetInstance().FightMode = 1;
        NewMapStageModel.GetInstance().FightChpterId = 2;
        BattleApp.BattleModel = BattleModel.Model_Story;
        // The world boss header shows this avatar id as "3001" in ArenaLadderAndWorldBossHeaders.
        GameData.Instance.WorldBossSkillsDictionary[0] = new WorldBossSkills { bossAvatarId = "3001" };
        GameData.Instance.AvatarTipsDictionary.Clear();
        // Three tip rows. Row 1 (any card, kind 2) is what a tap shows while the skill is not
        // ready. Rows 2 and 3 share kind 6, but the death tip for card 1001 is expected to read
        // "C", so the card-specific row is chosen over the card 0 row "X".
        Tip(1, 0, 1, 2, "P");
        Tip(2, 1001, 1, 6, "C");
        Tip(3, 0, 1, 6, "X");
    }

    /// <summary>
    /// Builds UIRoot/BattleUi/PoolContainer, adds the app and UI manager, and runs one frame so
    /// their setup has happened before the caller asserts. The returned manager is the one the Ui
    /// helpers inspect.
    /// </summary>
    public static BattleUIManager Start(params DriveData[] drives)
    {
        new GameObject("BattleApp").AddComponent<BattleApp>();
        GameObject root = new GameObject("UIRoot");
        Ui = new GameObject("BattleUi");
        // BattleUi sits under an object named UIRoot because Alert looks popups up at
        // "UIRoot/tips_fankui_zidong".
        Ui.transform.parent = root.transform;
        GameObject pool = new GameObject("PoolContainer");
        pool.transform.parent = Ui.transform;
        BattleUIManager ui = Ui.AddComponent<BattleUIManager>();
        // The container is wired before the first frame, so pooled popups and bars spawn under
        // BattleUi/PoolContainer where the tests find them.
        ui.m_UiPoolContainer = pool.transform;
        // The tutorial controller is only added when drive data is passed. With no arguments the
        // battle runs without it.
        if (drives.Length > 0)
            Ui.AddComponent<BattleTutorialController>().driveDatas = new List<DriveData>(drives);
        EngineLoop.RunFrame();
        return ui;
    }

    /// <summary>
    /// Writes a row keyed by id, replacing any row already at that id.
    /// </summary>
    static void Tip(int id, int card, int profession, int kind, string text) => GameData.Instance.AvatarTipsDictionary[id] = new AvatarTipsItem { Id = id, CardId = card, Profession = profession, Type = kind, Content = text };

    public static Transform Find(string path) => Ui.transform.Find(path);

    /// <summary>
    /// Fires the listener's onClick directly, bypassing input. A wrong path fails with a null
    /// reference rather than an assertion.
    /// </summary>
    public static void Click(string path) => Tap(Find(path).gameObject);

    public static void Tap(GameObject go) => UIEventListener.Get(go).onClick(go);

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    /// <summary>
    /// Checks only the object's own active flag, not whether its parents are active.
    /// </summary>
    public static bool On(string path) => Find(path).gameObject.activeSelf;

    public static string Text(string path) => Get<UILabel>(path).text;

    public static string Sprite(string path) => Get<UISprite>(path).spriteName;

    /// <summary>
    /// GameObject.Find ignores inactive objects, so this resolves only through an active UIRoot and
    /// throws when no alert is shown.
    /// </summary>
    public static string Alert() => GameObject.Find("UIRoot/tips_fankui_zidong").GetComponentInChildren<UILabel>().text;

    public static Unit Hero() => UnitManager.GetInstance().GetInitLeftHeros()[0];

    /// <summary>
    /// Returns the Lua global's value, or null while the stubs have not set it.
    /// </summary>
    public static object Lua(string name) => mainLuaState.L[name];
}

public class BattleUiTests
{
    /// <summary>
    /// Path prefixes under BattleUi for the sky arena header, the auto button, the first avatar
    /// slot and the condition panel.
    /// </summary>
    const string Arena = "Battle_Ui_Top_SkyArena/Container_", Auto = "Battle_Button_Automatic", Ava = "UnitAvatar0/", Cond = "Battle_Ui_Condition/";

    static BattleApp App => BattleApp.Instance;

    /// <summary>
    /// Stage 101's row. Tests edit its RecommendFightValue or PassCondition before Start, and the
    /// next Reset reparses the tables.
    /// </summary>
    static StageItem Stage => (StageItem)GameData.Instance.StageDictionary[101];

    /// <summary>
    /// Each letter in views stands for one optional view, in the order P, A, S, K, W: Pause, Auto,
    /// Skip, sky arena header, world boss header. A view must exist exactly when its letter is
    /// present. For example, arena "KA" expects the auto button and sky arena header but no pause,
    /// skip or boss header.
    /// </summary>
    [Theory]
    [InlineData(BattleModel.Model_Story, 1, 1, "")]
    [InlineData(BattleModel.Model_Story, 1, 2, "PAS")]
    [InlineData(BattleModel.Model_Challenge, 2, 1, "PA")]
    [InlineData(BattleModel.Model_Tower, 1, 2, "PA")]
    [InlineData(BattleModel.Model_Arena, 1, 2, "KA")]
    [InlineData(BattleModel.Model_WorldBoss, 1, 2, "WA")]
    [InlineData(BattleModel.Model_GuildBoss, 1, 2, "A")]
    [InlineData(BattleModel.Model_AutoBattle, 1, 2, "")]
    public void TheScreenPerMode(BattleModel mode, int fightMode, int chapter, string views)
    {
        Reset();
        BattleApp.BattleModel = mode;
        NewMapStageModel.GetInstance().FightMode = fightMode;
        NewMapStageModel.GetInstance().FightChpterId = chapter;
        Start();
        Assert.Equal(new Vector3(-86, -300, 0), Find("UnitAvatar0").localPosition);
        Assert.Equal(new Vector3(86, -300, 0), Find("UnitAvatar1").localPosition);
        // The avatar sprite name is the first hero's configured icon id as text. The countdown
        // starts at 01:30 and the combo display starts hidden.
        Assert.Equal(Hero().AttributeComp.Prop.Config.avatarIcon.ToString(), Sprite(Ava + "Sprite_Avatar"));
        Assert.Equal("01:30", Text("Battle_Ui_Countdown/Label"));
        Assert.False(On("Prefab_HitsXn"));
        string[] all = { "Battle_Button_Pause", Auto, "Battle_Button_Skip", "Battle_Ui_Top_SkyArena", "Battle_Ui_Top_WorldBoss" };
        for (int i = 0; i < all.Length; i++)
            Assert.Equal(views.Contains("PASKW"[i]), Find(all[i]) != null);
    }

    [Fact]
    public void ArenaLadderAndWorldBossHeaders()
    {
        Reset();
        Leader.Instance.PlayerName = "Me";
        Leader.Instance.Avartor = 1002;
        ArenaBattleChooseRivalModel.GetInstance().fighter_name = "Rival";
        ArenaBattleChooseRivalModel.GetInstance().fighter_head = 2001;
        ArenaBattleChooseRivalModel.GetInstance().enemyGs = 35;
        BattleApp.BattleModel = BattleModel.Model_Ladder;
        Start();
        Assert.Equal("Me", Text(Arena + "LeftSide/Label_Name"));
        Assert.Equal("Rival", Text(Arena + "RightSide/Label_Name"));
        Assert.Equal("1002", Sprite(Arena + "LeftSide/Sprite_Border0/Sprite_Avatar"));
        Assert.Equal("2001", Sprite(Arena + "RightSide/Sprite_Border0/Sprite_Avatar"));
        // Both sides spell power with one sprite per digit. The left side uses base 9570 over the
        // team's total, while the rival's 35 shows as 9583 9585, base 9580.
        Assert.Equal(Art(9570, Power()), Digits(Arena + "LeftSide/Container_Power"));
        Assert.Equal("9583 9585", Digits(Arena + "RightSide/Container_Power"));

        Reset();
        BattleApp.BattleModel = BattleModel.Model_WorldBoss;
        BattleUIManager ui = Start();
        Assert.Equal("3001", Sprite("Battle_Ui_Top_WorldBoss/Container_Icon/Sprite_Icon"));
        // Damage 47 shows as 9584 9587, the same 9580 digit base the arena's right side uses.
        ui.RefreshWorldBossDamage(47);
        Assert.Equal("9584 9587", Digits("Battle_Ui_Top_WorldBoss/Container_Damage"));
    }

    /// <summary>
    /// Sums GetFightValue over the team, the same total the left power header and the skip check
    /// are compared with.
    /// </summary>
    static int Power()
    {
        int power = 0;
        foreach (RoleCardInfo card in Leader.Instance.CardList)
            power += card.GetFightValue();
        return power;
    }

    /// <summary>
    /// Maps each decimal digit to the sprite name start + digit. For example, start 9570 and value
    /// 305 give "9573 9570 9575".
    /// </summary>
    static string Art(int start, int value) => string.Join(" ", System.Array.ConvertAll(value.ToString().ToCharArray(), c => (start + c - '0').ToString()));

    /// <summary>
    /// The parameterless GetComponentsInChildren skips inactive objects and includes the node's own
    /// sprite, in hierarchy order.
    /// </summary>
    static string Digits(string path) => string.Join(" ", System.Array.ConvertAll(Find(path).GetComponentsInChildren<UISprite>(), s => s.spriteName));

    [Fact]
    public void MenuPausesResumesAndQuits()
    {
        Reset();
        Start();
        GameObject menu = Find("Battle_Ui_Menu").gameObject;
        // Pause both sets IsPause and opens the menu. Go On clears both. Quit destroys BattleApp
        // and sets the main scene as the target.
        Click("Battle_Button_Pause");
        Assert.True(App.IsPause && menu.activeSelf);
        Click("Battle_Ui_Menu/Button_GoOn");
        Assert.False(App.IsPause || menu.activeSelf);
        Click("Battle_Ui_Menu/Button_Quit");
        Assert.Null(BattleApp.Instance);
        Assert.Equal(SceneManager.Instance.MainSceneName, SceneManager.Instance.TargetScene);
    }

    [Fact]
    public void AutoBattleGatesPrefsLadderAndShield()
    {
        Reset();
        // The saved preference is set before Start. At level and VIP 0 it is not applied, and the
        // click is refused with the level 23 / VIP 1 notice.
        PlayerPrefs.SetInt("IsAutoBattle", 1);
        Start();
        UISprite word = Get<UISprite>(Auto + "/Sprite_ArtWord");
        Assert.False(App.IsAutoBattle);
        Click(Auto);
        Assert.Equal("自动使用技能\n战队等级23或者VIP1开放", Alert());
        Assert.False(App.IsAutoBattle);
        Leader.Instance.VIPLevel = 1;
        // At VIP 1 the click turns auto on, swaps the word sprite to 9961, shows the effect and
        // saves 1. A second click reverses all three and saves 0.
        Click(Auto);
        Assert.True(App.IsAutoBattle);
        Assert.Equal("9961", word.spriteName);
        Assert.True(On(Auto + "/UI_ZhangDou_ZDZD"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsAutoBattle"));
        Click(Auto);
        Assert.False(App.IsAutoBattle);
        Assert.Equal("9962", word.spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("IsAutoBattle"));

        Reset();
        PlayerPrefs.SetInt("IsAutoBattle", 1);
        // At level 23 the saved preference is restored at Start with no click.
        Leader.Instance.Level = 23;
        Start();
        Assert.True(App.IsAutoBattle);

        Reset();
        // Ladder battles start in auto and refuse to leave it. The notice is gone within 2.1
        // seconds.
        BattleApp.BattleModel = BattleModel.Model_Ladder;
        Start();
        Assert.True(App.IsAutoBattle);
        Click(Auto);
        Assert.Equal("天梯争霸赛中无法取消自动战斗", Alert());
        Assert.True(App.IsAutoBattle);
        EngineLoop.RunSeconds(2.1f);
        Assert.Null(GameObject.Find("UIRoot/tips_fankui_zidong"));

        Reset();
        // With the shield flag on, the saved preference is ignored, both VIP thresholds become 0,
        // and a click enables auto at level and VIP 0.
        SystemConfig.APPSTORE_OPEN_SHIELD = true;
        PlayerPrefs.SetInt("IsAutoBattle", 1);
        Start();
        Assert.False(App.IsAutoBattle);
        Assert.Equal(0, BattleUIManager.AutoBattleVIPLevel + BattleUIManager.SkipBattleVIPLevel);
        Click(Auto);
        Assert.True(App.IsAutoBattle);
    }

    [Fact]
    public void SkipWinsAtTimeScaleOne()
    {
        Reset();
        // A second, inactive UIRoot holds the tips layer. Because Alert's GameObject.Find cannot
        // see inactive objects, reading the alert proves it showed under the battle's active root.
        GameObject tips = UIManager.GetInstance().TipsLayer = new GameObject("TipsLayer");
        tips.transform.parent = new GameObject("UIRoot").transform;   // the main scene's, kept and hidden in a battle
        tips.transform.parent.gameObject.SetActive(false);
        Start();
        Click("Battle_Button_Skip");
        Assert.Equal("跳过本场战斗\n战队等级40或者VIP3开放", Alert());
        Leader.Instance.Level = 40;
        // Skipping resets a time scale of 2 to 1, sets both IsSkipBattle and IsPause, and sends
        // the story result to NewStageItem with body[1] equal to 1. A failed battle sends 0 there
        // instead.
        Time.timeScale = 2;
        Click("Battle_Button_Skip");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(App.IsSkipBattle && App.IsPause);
        Assert.Equal("NewStageItem", Lua("view"));
        Assert.Equal(1, ((Dictionary<int, object>)Lua("body"))[1]);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void SkipNeedsPowerAtLeastTheStages(int over, bool skips)
    {
        Reset();
        Leader.Instance.VIPLevel = 3;
        Stage.RecommendFightValue = (Power() + over) + "#1";
        Start();
        Click("Battle_Button_Skip");
        Assert.Equal(skips, App.IsSkipBattle);
        if (!skips)
            Assert.Equal("抱歉，只能为您跳过敌方战力低于我方的战斗", Alert());
    }

    [Fact]
    public void CountdownAndConditionTexts()
    {
        Reset();
        // Condition "1#90" with progress 3 of 5 renders as the 90-second text with "( 3 / 5 )".
        Stage.PassCondition = "1#90";
        BattleUIManager ui = Start();
        TweenColor tween = Get<TweenColor>("Battle_Ui_Countdown/Label");
        // The colour tween stays off at 20 seconds and starts at 19, which also shows as 00:19.
        ui.RefreshCountdown(20);
        Assert.False(tween.enabled);
        ui.RefreshCountdown(19);
        Assert.True(tween.enabled);
        Assert.Equal("00:19", Text("Battle_Ui_Countdown/Label"));
        ui.RefreshBattleConditionProgress(new List<int> { 3, 5 });
        Assert.Equal("在90秒内完成战斗( 3 / 5 )", Text(Cond + "Label"));
        ui.RefreshBattleConditionResult(false);
        Assert.True(On(Cond + "Sprite_CondFail"));
    }

    /// <summary>
    /// The first field of PassCondition picks the text, and the later fields fill or choose it. For
    /// example, 7#0#3 and 7#1#3 differ only in at least versus at most 3.
    /// </summary>
    [Theory]
    [InlineData("7#0#0", "本次战斗不可发动必杀")]
    [InlineData("7#0#3", "必杀发动次数至少：3")]
    [InlineData("7#1#3", "必杀发动次数不超过：3")]
    [InlineData("8#1", "最后一个怪物必须被主动技能杀死")]
    [InlineData("8#0", "最后一个怪不能被主动技能杀死")]
    [InlineData("9#5", "连打目标：5")]
    [InlineData("10#2", "我方阵亡人数不超过：2")]
    public void ConditionTextPerType(string condition, string text)
    {
        Reset();
        Stage.PassCondition = condition;
        // Null progress still renders the condition text.
        Start().RefreshBattleConditionProgress(null);
        Assert.Equal(text, Text(Cond + "Label"));
    }

    [Fact]
    public void AvatarEffectsTapLongPressKoAndTips()
    {
        Reset();
        BattleUIManager ui = Start();
        Unit hero = Hero();
        GameObject avatar = Find("UnitAvatar0").gameObject;
        BaseSkill skill = hero.SkillComp.GetActiveSkill();
        // With the skill on cooldown, a tap shows tip row 1, "P".
        Tap(avatar);
        Assert.Equal("P", Text(Ava + "Tips"));
        // With the cooldown filled, a tap while auto battle is on still activates the skill.
        skill.ChangeCdByPercent(1);
        App.OpenAutoBattle();
        Tap(avatar);
        Assert.True(skill.IsActive);
        App.CloseAutoBattle();
        // Holding for 0.6 seconds shows the hero model's AoeArea. Releasing over the avatar hides
        // it, and the skill no longer reports active.
        UIEventListener.Get(avatar).onPress(avatar, true);
        EngineLoop.RunSeconds(0.6f);
        GameObject aoe = hero.Model.transform.Find("AoeArea").gameObject;
        Assert.True(aoe.activeSelf);
        // Marks the touch as still over the avatar, so the release counts as ending on it.
        UICamera.currentTouch.current = avatar;
        UIEventListener.Get(avatar).onPress(avatar, false);
        Assert.False(aoe.activeSelf);
        Assert.False(skill.IsActive);

        // HP at 0.19 shows the low-HP effect and sets the bar value. Full SP shows the energy
        // effects and the full-energy marker.
        ui.RefreshHP(hero, 0.19f);
        Assert.True(On(Ava + "Prefab_AvatarEffect/Effect_UI_2_New_LowHP_LZ"));
        Assert.Equal(0.19f, Get<UILifeBar>(Ava + "LifeBar").Value);
        ui.RefreshSP(hero, 1f);
        Assert.True(On(Ava + "Prefab_AvatarEffect/Effect_UI_1_New_ENG_LZ"));
        Assert.True(On(Ava + "Prefab_Eng_Full"));
        Assert.NotNull(Find(Ava + "Effect_DaJiMan"));
        ui.ShowTipsWhenDead(hero.AttributeComp.Prop);
        Assert.Equal("C", Text(Ava + "Tips"));
        // The KO sprite shows and the full-energy marker hides.
        ui.ShowAvatarDeathEffect(hero.UID);
        Assert.True(On(Ava + "Sprite_KO"));
        Assert.False(On(Ava + "Prefab_Eng_Full"));
    }

    [Fact]
    public void PopupsAtTheUnitsScreenPosition()
    {
        Reset();
        BattleUIManager ui = Start();
        App.aBattleState = BattleApp.BattleState.Ready;
        // World position (1, 2) lands at local (100, 200): each unit maps to 100 UI units. After
        // 0.7 seconds the damage number has risen 60 and hidden.
        Vector3 pos = new Vector3(1, 2, 0);
        ui.ShowDamage(123, pos, UnitSideType.Left);
        Transform damage = Find("PoolContainer/Prefab_DamageValue");
        Assert.Equal(new Vector3(100, 200, 0), damage.localPosition);
        // 123 shows as 9815 9816 9817, so damage digits use base 9814. The cure value 7 shows as
        // 9282.
        Assert.Equal("9815 9816 9817", Digits("PoolContainer/Prefab_DamageValue"));
        EngineLoop.RunSeconds(0.7f);
        Assert.False(damage.gameObject.activeSelf);
        Assert.Equal(new Vector3(100, 260, 0), damage.localPosition);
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
            Assert.True(On("PoolContainer/" + name), name);
        // The pool hands back the same damage Transform instead of creating another.
        Assert.Same(damage, Find("PoolContainer/Prefab_DamageValue"));

        int combos = 0;
        LEventManager.GetInstance().AddEventListener("combos", e => combos++);
        // Each ShowCombo fires a "combos" event. The damage label accumulates 40 + 2 = 42.
        ui.ShowCombo(40);
        ui.ShowCombo(2);
        Assert.Equal(2, combos);
        Assert.Equal("9191", Digits("Prefab_HitsXn/Hits"));
        Assert.Equal("42", Text("Prefab_HitsXn/Damage"));
        ui.ShowFuKong();
        Assert.True(On("Prefab_Flights/SpriteText_Flight"));
        // Ending the being-hit state leaves the floating label up. Being hit again after
        // HideFuKong still spawns the lightning effect.
        ui.ShowFuKongBeHit();
        ui.HideFuKongBeHit();
        Assert.False(On("Prefab_Flights/SpriteText_FlightHits"));
        Assert.True(On("Prefab_Flights/SpriteText_Flight"));
        ui.HideFuKong();
        Assert.False(On("Prefab_Flights/SpriteText_Flight"));
        ui.ShowFuKongBeHit();
        Assert.NotNull(Find("Prefab_Flights/SpriteText_FlightHits/Effect_Lightning"));
        // By 4.1 seconds the combo display and the flight-hits label have hidden themselves.
        EngineLoop.RunSeconds(4.1f);
        Assert.False(On("Prefab_HitsXn"));
        Assert.False(On("Prefab_Flights/SpriteText_FlightHits"));
    }

    /// <summary>
    /// Each model reports to its own view with note BATTLE_END. Body[0] is the statistics singleton
    /// and body[1] is 0 after App.Fail.
    /// </summary>
    [Theory]
    [InlineData(BattleModel.Model_Story, "NewStageItem")]
    [InlineData(BattleModel.Model_Ladder, "arena_battle_choose_rival")]
    [InlineData(BattleModel.Model_WorldBoss, "worldBoss")]
    [InlineData(BattleModel.Model_Maze, "maze")]
    public void EachModesResultNotification(BattleModel mode, string view)
    {
        Reset();
        BattleApp.BattleModel = mode;
        Start();
        App.Fail();
        Assert.Equal(view, Lua("view"));
        Assert.Equal("BATTLE_END", Lua("note"));
        Dictionary<int, object> body = (Dictionary<int, object>)Lua("body");
        Assert.Same(BattleStatisticalManager.GetInstance(), body[0]);
        Assert.Equal(0, body[1]);
    }

    [Fact]
    public void GuildBossHpRoundedUpAndAutoBattleGoesHome()
    {
        Reset();
        BattleApp.BattleModel = BattleModel.Model_GuildBoss;
        ((RoleCardInfo)Leader.Instance.EnemyList[1]).CardSignId = 7;
        Start();
        // HP 12.2 is reported as 13.0, a double rounded up, in the single entry of body[2].
        UnitManager.GetInstance().GetInitRightMonsters()[1].AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, 12.2f);
        App.Win();
        Assert.Equal("guildBoss", Lua("view"));
        ArrayList bosses = (ArrayList)((Dictionary<int, object>)Lua("body"))[2];
        Hashtable boss = (Hashtable)Assert.Single(bosses);
        Assert.Equal("7", boss["id"]);
        Assert.Equal(13d, boss["val"]);

        Reset();
        // Winning an auto-battle-mode fight sends no Lua notification. It destroys BattleApp and
        // targets the main scene.
        BattleApp.BattleModel = BattleModel.Model_AutoBattle;
        Start();
        App.Win();
        Assert.Null(BattleApp.Instance);
        Assert.Null(Lua("view"));
        Assert.Equal(SceneManager.Instance.MainSceneName, SceneManager.Instance.TargetScene);
    }

    [Fact]
    public void LifeBarsCastBarsAndPassiveBanner()
    {
        Reset();
        BattleUIManager ui = Start();
        App.aBattleState = BattleApp.BattleState.Ready;
        Unit enemy = UnitManager.GetInstance().GetInitRightMonsters()[0];
        UILifeBar bar = enemy.LifeBar.GetComponent<UILifeBar>();
        // The hero's life bar starts fully visible and the enemy's hidden. Dropping the enemy to a
        // quarter of its HP_MAX sets 0.25.
        Assert.Equal(1f, Hero().LifeBar.GetComponent<UILifeBar>().Alpha);
        Assert.Equal(0f, bar.Alpha);
        enemy.AttributeComp.Prop.SetBaseProp(UnitPropType.CUR_HP, enemy.AttributeComp.Prop.GetRealProp(UnitPropType.HP_MAX) / 4);
        Assert.Equal(0.25f, bar.Value);
        // The enemy bar is fully shown by 1.9 seconds, and its front fades to 0 within the next
        // second.
        EngineLoop.RunSeconds(1.9f);
        Assert.Equal(1f, bar.Alpha);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(0f, bar.m_Front.alpha);

        SkillProgressBar cast = Hero().SkillProgressBar;
        // A 1-second cast shows no shine at 0.2 seconds. At 0.5 seconds it is about half full,
        // checked to one decimal place, and shining. It hides by 1.1 seconds.
        cast.Show(1f);
        EngineLoop.RunSeconds(0.2f);
        Assert.Null(cast.transform.Find("Prefab_BarShining"));
        EngineLoop.RunSeconds(0.3f);
        Assert.Equal(0.5f, cast.GetComponent<UISlider>().value, 1);
        Assert.NotNull(cast.transform.Find("Prefab_BarShining"));
        EngineLoop.RunSeconds(0.6f);
        Assert.False(cast.gameObject.activeSelf);
        cast.Show(1f);
        // Breaking a cast hides the bar and spawns the skill-break effect from the pool.
        cast.Break();
        Assert.False(cast.gameObject.activeSelf);
        Assert.True(On("PoolContainer/Battle_Effect_SkillBreak"));

        ui.ShowPassiveSkillTips("1001", "Whirlwind");
        Transform tips = Find("Battle_PassiveSkillTips");
        Assert.Equal("Whirlwind", Text("Battle_PassiveSkillTips/Label_SkillName"));
        // The banner is at x -550 by 0.4 seconds and slides to -1150 by 1.4 seconds, keeping y
        // 208.
        EngineLoop.RunSeconds(0.4f);
        Assert.Equal(new Vector3(-550, 208, 0), tips.localPosition);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new Vector3(-1150, 208, 0), tips.localPosition);
    }

    [Fact]
    public void PoolReusesViewsUpToItsLimitAndDropsDestroyedOnes()
    {
        Reset();
        Start();
        Transform[] bars = new Transform[12];
        // Twelve bars are spawned against a limit of 10. After despawning all of them and running
        // a frame, the two beyond the limit are destroyed; Unity's == reports destroyed objects as
        // null. The next spawn returns bars[9].
        for (int i = 0; i < 12; i++)
            bars[i] = PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10);
        foreach (Transform bar in bars)
            PoolTool.DespawnUI(bar);
        EngineLoop.RunFrame();
        Assert.Equal(2, System.Array.FindAll(bars, b => b == null).Length);
        Assert.Same(bars[9], PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10));
        // After a new battle, a spawned bar is parented under the new PoolContainer.
        Reset();
        Start();
        Assert.Equal("PoolContainer", PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10).parent.name);
    }
}
