/*
 * Exercises the battle tutorial. BattleUiHost's statics, imported with using static, build a
 * battle from the given drive entries. The tests check when the dialogue frame under UIRoot
 * appears, what it shows, and how steps pause, mark and advance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static BattleUiHost;

public class TutorialTests
{
    /// <summary>
    /// A drive entry holds the event type that raises it, the target's config id and the step group
    /// it shows.
    /// </summary>
    static DriveData Drive(BattleEventType type, int id, int group) => new DriveData { type = type, targetId = id, stepGroupId = group };

    /// <summary>
    /// Returns null until the frame exists, which the tests use to tell "not shown yet" from shown.
    /// </summary>
    static Transform Frame(string child) => GameObject.Find("UIRoot").transform.Find("DialogueFrame/" + child);

    static bool Shown(string child) => Frame(child).gameObject.activeSelf;

    /// <summary>
    /// The first test shows this timing drive firing between 9.8 and 10.2 seconds into the battle.
    /// </summary>
    static DriveData Timing => Drive(BattleEventType.Timing, 1009, 1);

    static void Fire(LEvent e) => LEventManager.GetInstance().DispatchEvent(e);

    [Fact]
    public void TheTimingRaisedTenSecondsInShowsItsGroup()
    {
        Reset();
        Start(Timing);
        EngineLoop.RunSeconds(9.8f);
        Assert.Null(Frame(""));
        EngineLoop.RunSeconds(0.4f);
        Assert.True(Shown(""));
        Assert.Equal(DialogueConfig.dic[1].content, Frame("Content").GetComponent<UILabel>().text);
    }

    [Theory]
    [InlineData(BattleEventType.EngFull, SkillEvent.ENG_FULL)]
    [InlineData(BattleEventType.ActiveSkillCompleted, SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED)]
    [InlineData(BattleEventType.UnitDead, UnitEvent.DEAD)]
    public void AUnitsEventShowsTheFirstDriveOfItsConfigId(BattleEventType type, string name)
    {
        Reset();
        // The event first arrives with the hero's UID and shows nothing; with UID hero + 1 it
        // shows the right bust. Group 2 is added so the second drive has steps.
        Start(Drive(BattleEventType.Timing, 1002, 1), Drive(type, 1002, 2), Drive(type, 1002, 1));
        StepGroupConfig.dic[2] = new StepGroupConfig { id = 2, steps = new List<int> { 2 } };
        int hero = Hero().UID;
        Fire(type == BattleEventType.UnitDead ? new UnitEvent(name) { TriggerUid = hero } : new SkillEvent(name) { TriggerUid = hero });
        Assert.Null(Frame(""));
        Fire(type == BattleEventType.UnitDead ? new UnitEvent(name) { TriggerUid = hero + 1 } : new SkillEvent(name) { TriggerUid = hero + 1 });
        Assert.True(Shown("RightBust"));
    }

    [Fact]
    public void StepsMarkTalkHandleAndAdvanceOnTheRightTouch()
    {
        Reset();
        Start(Timing);
        EngineLoop.RunSeconds(10.2f);
        GameObject mask = Find("FightMask").gameObject;
        Assert.True(mask.activeSelf);
        Assert.True(BattleApp.Instance.IsPause);
        Assert.Equal(DialogueConfig.dic[1].bust, Frame("LeftBust").GetComponent<UISprite>().spriteName);
        Assert.False(Shown("RightBust") || Shown("ContentBackgroundRight"));

        // The first mask tap unpauses, logs step 1 of group 1 to Lua, and moves to the second
        // dialogue with its bust on the right.
        Tap(mask);
        Assert.False(BattleApp.Instance.IsPause);
        Assert.Equal("guide:log:BattleGuide:1:1", Lua("guide"));
        Assert.Equal(DialogueConfig.dic[2].bust, Frame("RightBust").GetComponent<UISprite>().spriteName);
        Assert.False(Shown("LeftBust"));
        UISprite avatar = Get<UISprite>("UnitAvatar0");
        MarkednessManager.Instance.BeMarkedness("UnitAvatar0");
        Assert.Equal(30, avatar.depth);
        Assert.Equal(30, Get<UISprite>("UnitAvatar0/Sprite_SP").depth);
        Transform tip = Find("Prefab_ClickTips");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(avatar.transform.TransformPoint(0, 100, 0), tip.position);
        Assert.True(Hero().SkillComp.GetActiveSkill().IsActive);

        // A tap and release on the mask no longer advance. Only a tap on the marked avatar does:
        // it logs step 2, hides frame, mask and tip, and resets the depth to 0.
        Tap(mask);
        UIEventListener.Get(mask).onPress(mask, false);
        Assert.True(Shown(""));
        Tap(avatar.gameObject);
        Assert.Equal("guide:log:BattleGuide:2:2", Lua("guide"));
        Assert.False(Shown("") || mask.activeSelf || tip.gameObject.activeSelf);
        Assert.Equal(0, avatar.depth);
    }

    [Fact]
    public void ALaterBattleNoLongerReachesTheTutorial()
    {
        Reset();
        Start(Drive(BattleEventType.EngFull, 1001, 1));
        // After the main scene loads, a second battle without drives shows nothing for ENG_FULL.
        Application.LoadLevel(SceneManager.Instance.MainSceneName);
        EngineLoop.RunFrame();
        Start();
        Fire(new SkillEvent(SkillEvent.ENG_FULL) { TriggerUid = Hero().UID });
        Assert.Null(Frame(""));
    }

    [Fact]
    public void TheMarkingTearsDownBeforeItsCurtainIsShown()
    {
        Reset();
        Start(Drive(BattleEventType.EngFull, 1001, 1));
        MarkednessManager.Instance.Destroy();
        Assert.Null(MarkednessManager.Instance);
    }

    [Fact]
    public void TheJumpButtonWinsAtTimeScaleOne()
    {
        Reset();
        Start(Timing);
        Assert.Equal(new Vector3(-520, 300, 0), Find("Battle_Button_Jump").localPosition);
        // Clicking at time scale 0.5 restores 1, skips and pauses the battle, and records 1 in
        // Lua's body table.
        Time.timeScale = 0.5f;
        Click("Battle_Button_Jump");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(BattleApp.Instance.IsSkipBattle && BattleApp.Instance.IsPause);
        Assert.Equal(1, ((Dictionary<int, object>)Lua("body"))[1]);
    }
}
