// Plays the engine's part for the game, and no more: builds the first scene (denglu, with GameApp),
// runs frames, builds each scene the game loads, and prints the log. Where the game's Lua screens
// (content this project does not hold) would act, it enters the main scene, then stage 101's battle,
// plays it to its result and goes back ("tutorial": a tutorial battle, whose steps it taps through).
// The resource server stand-in must run first (see README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Both gotoScene and a case label in BuildScene use this name, so it must stay a compile-time
    /// constant.
    /// </summary>
    const string MainScene = "zhujiemian_Lua_new";
    /// <summary>
    /// Set once from the arguments before the first frame. RunUntil reads it to tap each frame, and
    /// BuildScene reads it to add the tutorial controller to Battle.
    /// </summary>
    static bool s_Tutorial;

    static int Main(string[] args)
    {
        string root = AppContext.BaseDirectory;
        while (root != null && !File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
        // A new GUID-named temp folder keeps each run's persistent data separate; the finally
        // block deletes it.
        string persistent = Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
        EngineLoop.Setup(Path.Combine(root, "Assets"), persistent);
        Application.platform = RuntimePlatform.Android;
        // The hook is set before the first LoadLevel, so denglu's GameApp object comes from
        // BuildScene.
        EngineLoop.LevelLoaded = BuildScene;
        // Any argument exactly equal to "tutorial" turns the mode on, wherever it appears.
        s_Tutorial = Array.IndexOf(args, "tutorial") >= 0;
        try
        {
            Application.LoadLevel("denglu");
            // Each failed wait returns 1, and the finally block still removes the temp folder.
            if (!RunUntil("data loaded", () => GameApp.Instance.IsDataLoaded, 60)) return 1;

            Leader.Instance.PlayerName = "Player";
            SceneManager.Instance.gotoScene(MainScene);
            // The wait needs both level names to agree and the panel manager's MainRoot to exist.
            if (!RunUntil("main scene", () => InScene(MainScene) && CPanelManager.Instance.MainRoot != null, 30)) return 1;

            NewMapStageModel.GetInstance().FightStageId = 101;
            BattleApp.BattleModel = BattleModel.Model_Story;
            // The card list is a new ArrayList copied from AllHeroList, so changes to it in battle
            // leave AllHeroList alone.
            Leader.Instance.CardList = new System.Collections.ArrayList(Leader.Instance.AllHeroList);
            Leader.Instance.EnemyList = MapStageConfig.dic[101].CreateEnemyList();
            SceneManager.Instance.gotoScene("Battle");
            // BattleApp.Instance is checked first because it exists only after the Battle scene
            // has been built.
            if (!RunUntil("battle result", () => BattleApp.Instance != null && (BattleApp.Instance.aBattleState == BattleApp.BattleState.Win
                || BattleApp.Instance.aBattleState == BattleApp.BattleState.Fail), 120)) return 1;
            Console.WriteLine("Battle result: " + BattleApp.Instance.aBattleState);

            SceneManager.Instance.gotoScene(MainScene);
            // On the return trip MainRoot must also be active, not just present.
            if (!RunUntil("back in the main scene", () => InScene(MainScene) && CPanelManager.Instance.MainRoot.activeSelf, 30)) return 1;
            EngineLoop.RunFrames(3);
            return 0;
        }
        finally
        {
            // Deletion is recursive and runs on every return, success or timeout.
            Directory.Delete(persistent, true);
        }
    }

    static bool InScene(string name)
    {
        // Both Unity's loaded level and SceneManager's current scene must equal the name.
        return Application.loadedLevelName == name && SceneManager.Instance.CurScene == name;
    }

    // The objects each scene holds.
    static void BuildScene(string name)
    {
        Console.WriteLine("[Host] scene " + name);
        // Scene names without a case here get no objects.
        switch (name)
        {
            case "denglu":
                new GameObject("GameApp").AddComponent<GameApp>();
                break;
            case "Loading":
                GameObject loading = new GameObject("Loading");
                loading.AddComponent<BattlePreLoadComponent>().m_Tips = new GameObject("Tips").AddComponent<UILabel>();
                loading.AddComponent<UISprite>();
                loading.AddComponent<LoadingBackgroundSetting>();
                break;
            case "Battle":
                new GameObject("BattleApp").AddComponent<BattleApp>();
                new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
                new GameObject("SpinePlayManager").AddComponent<SpinePlayManager>();
                GameObject ui = new GameObject("UIRoot");
                GameObject battleUi = new GameObject("BattleUi");
                // Tap looks up UIRoot/BattleUi/FightMask and UIRoot/BattleUi by path, so these
                // names and this parenting must stay.
                battleUi.transform.parent = ui.transform;
                GameObject pool = new GameObject("PoolContainer");
                pool.transform.parent = battleUi.transform;
                battleUi.AddComponent<BattleUIManager>().m_UiPoolContainer = pool.transform;
                if (s_Tutorial)
                {
                    battleUi.AddComponent<BattleTutorialController>().driveDatas = new List<DriveData>
                        { new DriveData { type = BattleEventType.Timing, targetId = 1009, stepGroupId = 1 } };
                }
                break;
            case MainScene:
                GameObject main = new GameObject("UIRoot");
                new GameObject("Camera").AddComponent<Camera>().transform.parent = main.transform;
                new GameObject("NoticeLayer").transform.parent = main.transform;
                new GameObject("TipsLayer").transform.parent = main.transform;
                main.AddComponent<ActivityHandler>().activityModel = "mainMenu";
                break;
        }
    }

    static bool RunUntil(string what, Func<bool> done, double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The condition is tested before each frame, so a wait that is already met runs no frames.
        // The limit is wall-clock time, not a frame count.
        while (!done())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
            {
                Console.WriteLine("[Host] no " + what + " after " + seconds + " s");
                return false;
            }
            EngineLoop.RunFrame();
            if (s_Tutorial) Tap();
            Thread.Sleep(1);
        }
        Console.WriteLine("[Host] " + what);
        return true;
    }

    // The player's taps, one a second while the tutorial's curtain is up: the curtain, then the widget
    // a step marks.
    static void Tap()
    {
        GameObject mask = GameObject.Find("UIRoot/BattleUi/FightMask");
        // The mask must be active in the hierarchy, and taps fall only on every 30th frame.
        if (mask == null || !mask.activeInHierarchy || Time.frameCount % 30 != 0) return;
        Click(mask);
        // A widget named by several steps is clicked once per step that lists it.
        foreach (UIWidget widget in GameObject.Find("UIRoot/BattleUi").GetComponentsInChildren<UIWidget>())
            foreach (StepConfig step in StepConfig.dic.Values)
                if (step.markednessWidgets.Contains(widget.name)) Click(widget.gameObject);
    }

    static void Click(GameObject go)
    {
        UIEventListener.VoidDelegate click = UIEventListener.Get(go).onClick;
        // A widget with no onClick handler is skipped and nothing is logged.
        if (click != null)
        {
            Console.WriteLine("[Host] tap " + go.name);
            click(go);
        }
    }
}
