/*
 * Drives scene changes through SceneManager and checks which levels load, which GameApp states are
 * passed through, what the Loading label shows and what ends up in ResManager's caches. Start
 * prepares the host objects and hooks EngineLoop.LevelLoaded. The hook records each level and
 * builds by hand the UIRoot of the main scene and the label of the Loading scene. Go requests a
 * scene and pumps frames until both Unity and SceneManager report it, sampling state and label on
 * every poll, so each test calls Start before its first Go.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScenesTests
{
    const string Main = "zhujiemian_Lua_new";
    /// <summary>
    /// Level names in load order, one entry per LevelLoaded call, with duplicates kept so that a
    /// second Battle shows Loading again.
    /// </summary>
    readonly List<string> m_Loaded = new List<string>();
    /// <summary>
    /// m_Labels and m_States record only changes: a value equal to the last recorded one is
    /// skipped, so they list distinct consecutive values.
    /// </summary>
    readonly List<string> m_Labels = new List<string>();
    readonly List<GameState> m_States = new List<GameState>();

    // The scenes as the host builds them.
    void Start()
    {
        Startup.Reset();
        GameObject app = new GameObject("GameApp");
        app.AddComponent<GameApp>().enabled = false;
        SceneManager.Instance.Init(app.transform);
        SceneManager.Instance.Clear();
        ResManager.GetInstance().RegisteResourcesPackage("uiPrefab", Startup.Bundle("uiPrefab"));
        ResManager.GetInstance().RegisterAudioAB(Startup.Bundle("audio"));
        Startup.StartLua();
        // On the main scene a UIRoot with activity King is built; on Loading a
        // BattlePreLoadComponent gets the label that Go reads progress texts from.
        EngineLoop.LevelLoaded = name =>
        {
            m_Loaded.Add(name);
            if (name == Main) MainRoot("King");
            if (name == "Loading") new GameObject("Loading").AddComponent<BattlePreLoadComponent>().m_Tips = GameObject.Find("Loading").AddComponent<UILabel>();
        };
    }

    /// <summary>
    /// Builds a UIRoot with Camera, NoticeLayer and TipsLayer children and an ActivityHandler. Both
    /// the main-scene hook and the ActivityHandler test call it, so several roots may exist at
    /// once.
    /// </summary>
    static GameObject MainRoot(string activity)
    {
        GameObject root = new GameObject("UIRoot");
        foreach (string child in new[] { "Camera", "NoticeLayer", "TipsLayer" }) new GameObject(child).transform.parent = root.transform;
        GameObject.Find("UIRoot/Camera").AddComponent<Camera>();
        root.AddComponent<ActivityHandler>().activityModel = activity;
        return root;
    }

    // What the preloads put in ResManager's caches (the sync requests would load it anyway).
    static bool Cached(string cache, string name)
    {
        // Reads a private instance dictionary of the ResManager singleton by reflection and looks
        // for a key; a wrong field name makes GetField return null and the call throws.
        return ((System.Collections.IDictionary)typeof(ResManager).GetField(cache, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ResManager.GetInstance())).Contains(name);
    }

    void Go(string scene)
    {
        SceneManager.Instance.gotoScene(scene);
        // The test fails if the scene is not reached within RunUntil's limit of 10; both the
        // loaded Unity level and SceneManager.CurScene must match.
        Assert.True(Startup.RunUntil(() =>
        {
            if (m_States.Count == 0 || m_States[m_States.Count - 1] != GameApp.Instance.State) m_States.Add(GameApp.Instance.State);
            UILabel label = GameObject.Find("Loading") == null ? null : GameObject.Find("Loading").GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text) && (m_Labels.Count == 0 || m_Labels[m_Labels.Count - 1] != label.text)) m_Labels.Add(label.text);
            return Application.loadedLevelName == scene && SceneManager.Instance.CurScene == scene;
        }, 10));
        // Three more frames run before the caller asserts, so the frames right after arrival are
        // included.
        EngineLoop.RunFrames(3);
    }

    [Fact]
    public void GotoBattle_GoesThroughLoadingEveryTime()
    {
        Start();
        Leader.Instance.CardList.Add(new RoleCardInfo { ModelName = "hero_a" });
        Leader.Instance.EnemyList.Add(new RoleCardInfo { ModelName = "enemy_a" });
        Go("Battle");
        Assert.Equal(new[] { GameState.Loading, GameState.Battle }, m_States);
        Assert.Equal(new[] { "Loading", "Battle" }, m_Loaded);
        // More than five distinct label texts, starting at 0 % and ending at 100 %.
        Assert.True(m_Labels.Count > 5 && m_Labels[0] == "0 %" && m_Labels[m_Labels.Count - 1] == "100 %");
        // The model cache key is the model name with pfb appended, here enemy_a.
        Assert.True(Cached("m_Models", "enemy_apfb") && Cached("m_UI", UiName.SKILL_PROGRESS_BAR));
        Go("Battle");
        Assert.Equal(new[] { "Loading", "Battle", "Loading", "Battle" }, m_Loaded);
    }

    [Fact]
    public void MainScene_PreloadsOnceThenRestoresRootMusicAndTransferInfo()
    {
        Start();
        Go(Main);
        Assert.Equal(new[] { "Loading", Main }, m_Loaded);
        Assert.Equal(GameState.Lobby, GameApp.Instance.State);
        Assert.True(Cached("m_UI", "DialogueFrame"));
        GameObject root = CPanelManager.Instance.MainRoot;
        AudioSource music = GameObject.Find("AudioManager/CHANNEL_BACKGROUND").GetComponent<AudioSource>();
        Assert.Equal("bgm_menu_home", music.clip.name);
        Assert.True(music.isPlaying && music.loop);
        Go("denglu");
        Assert.Equal(GameState.Login, GameApp.Instance.State);
        Assert.False(root.activeSelf);
        Assert.False(music.isPlaying);
        UIManager.GetInstance().SendNotification("NewStageItem", "BATTLE_END");
        Go(Main);
        Assert.Equal(new[] { "Loading", Main, "denglu", Main }, m_Loaded);
        Assert.True(root.activeSelf);
        // The hook builds a new UIRoot on this load too, yet the root found is the first one.
        Assert.Same(root, GameObject.Find("UIRoot"));
        Assert.Same(root.GetComponentInChildren<Camera>(), CPanelManager.Instance.MainUICamera);
        Assert.True(music.isPlaying);
        Assert.Equal("TRANSFER_SCENE:" + Main, Startup.Lua("notifications[#notifications - 1]"));
        Assert.Equal("NewStageItem:SHOW_VIEW", Startup.Lua("notifications[#notifications]"));
        SceneManager.Instance.Clear();
        // After Clear and the login tips, the return to the main scene goes through Loading again.
        UpgradeTips.Instance.SetTips("login");
        Go("denglu");
        Go(Main);
        Assert.False(CPanelManager.Instance.LoginRoot.activeSelf);
        Assert.Equal("Loading", m_Loaded[m_Loaded.Count - 2]);
    }

    [Fact]
    public void ActivityHandler_FirstInstancePersistsSecondDestroysItself()
    {
        Start();
        Leader.Instance.PlayerName = "King";
        GameObject first = MainRoot("mainMenu");
        EngineLoop.RunFrame();
        Assert.Same(first, CPanelManager.Instance.MainRoot);
        Assert.Null(CPanelManager.Instance.MainUICamera);
        Assert.Equal(new[] { GameObject.Find("UIRoot/TipsLayer"), GameObject.Find("UIRoot/NoticeLayer") }, new[] { UIManager.GetInstance().TipsLayer, UIManager.GetInstance().NoticeLayer });
        Assert.Equal("mainMenu:SHOW_VIEW", Startup.Lua("notifications[#notifications]"));
        Assert.Equal("guide:EnterGame:King", Startup.Lua("newHandOperations[1]"));
        GameObject second = MainRoot("other");
        EngineLoop.RunFrames(2);
        Assert.True(first != null && second == null);
        // The second root added no further newHand operation.
        Assert.Equal(1, System.Convert.ToInt32(Startup.Lua("#newHandOperations")));

        ActivityHandler handler = first.GetComponent<ActivityHandler>();
        GameData.Instance.WndLayoutDictionary.Clear();
        GameData.Instance.WndLayoutDictionary["zhujiemian"] = new WndLayoutItem { WindowName = "zhujiemian", LayoutId = 3, IsMutex = true };
        using (LogCapture log = new LogCapture())
        {
            handler.getExcel();
            // InOrder checks that these log lines appear in this order for the single layout
            // entry.
            log.InOrder("layout id->(3)mutex->(True", "layout id->(-1)mutex->(False", "GameData.getWndLayoutCount ():1");
        }
    }

    [Theory]
    [InlineData(BattleModel.WeeklyBoss, "6918")]
    [InlineData(BattleModel.EmeryMaze, "6917")]
    [InlineData(BattleModel.Model_Story, "6918")]
    public void LoadingBackground_PicksSpriteByBattleKind(BattleModel kind, string sprite)
    {
        Startup.Reset();
        BattleApp.BattleModel = kind;
        GameObject go = new GameObject("Bg");
        UISprite sp = go.AddComponent<UISprite>();
        go.AddComponent<LoadingBackgroundSetting>();
        EngineLoop.RunFrame();
        // Story battles use the same sprite as WeeklyBoss.
        Assert.Equal(sprite, sp.spriteName);
    }
}
