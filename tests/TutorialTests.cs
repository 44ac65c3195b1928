using UnityEngine;
using Xunit;

public class TutorialTests
{
    static DriveData Drive(BattleEventType type, int id, int group)
    {
        return new DriveData { type = type, targetId = id, stepGroupId = group };
    }

    static Transform Frame(string child)
    {
        return GameObject.Find("UIRoot").transform.Find("DialogueFrame/" + child);
    }

    static void Fire(LEvent e)
    {
        LEventManager.GetInstance().DispatchEvent(e);
    }

    [Fact]
    public void Job1_TheTimingRaisedTenSecondsInShowsItsGroup()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start(Drive(BattleEventType.Timing, 1009, 1));
        EngineLoop.RunSeconds(9.8f);
        Assert.Null(Frame(""));
        EngineLoop.RunSeconds(0.4f);
        Assert.True(Frame("").gameObject.activeSelf);
        Assert.Equal("Enemies ahead. Stand your ground!", Frame("Content").GetComponent<UILabel>().text);
    }

    [Theory]
    [InlineData(BattleEventType.EngFull, SkillEvent.ENG_FULL)]
    [InlineData(BattleEventType.ActiveSkillCompleted, SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED)]
    [InlineData(BattleEventType.UnitDead, UnitEvent.DEAD)]
    public void Job1_AUnitsEventShowsTheFirstDriveOfItsConfigId(BattleEventType type, string name)
    {
        BattleUiHost.Reset();
        BattleUiHost.Start(Drive(BattleEventType.Timing, 1002, 1), Drive(type, 1002, 2), Drive(type, 1002, 1));
        StepGroupConfig.dic[2] = new StepGroupConfig { id = 2, steps = new System.Collections.Generic.List<int> { 2 } };
        int hero = BattleUiHost.Hero().UID;
        Fire(type == BattleEventType.UnitDead ? new UnitEvent(name) { TriggerUid = hero } : new SkillEvent(name) { TriggerUid = hero });
        Assert.Null(Frame(""));
        Fire(type == BattleEventType.UnitDead ? new UnitEvent(name) { TriggerUid = hero + 1 } : new SkillEvent(name) { TriggerUid = hero + 1 });
        Assert.True(Frame("RightBust").gameObject.activeSelf);
    }

    [Fact]
    public void Job2And3_StepsMarkWidgetsTalkRunHandlersAndAdvanceOnTheRightTouch()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start(Drive(BattleEventType.Timing, 1009, 1));
        EngineLoop.RunSeconds(10.2f);
        GameObject mask = BattleUiHost.Find("FightMask").gameObject;
        Assert.True(mask.activeSelf);
        Assert.True(BattleApp.Instance.IsPause);
        Assert.Equal("bust_a", Frame("LeftBust").GetComponent<UISprite>().spriteName);
        Assert.False(Frame("RightBust").gameObject.activeSelf || Frame("ContentBackgroundRight").gameObject.activeSelf);

        UIEventListener.Get(mask).onClick(mask);
        Assert.False(BattleApp.Instance.IsPause);
        Assert.Equal("guide:log:BattleGuide:1:1", BattleUiHost.Lua("guide"));
        Assert.Equal("bust_b", Frame("RightBust").GetComponent<UISprite>().spriteName);
        Assert.False(Frame("LeftBust").gameObject.activeSelf);
        UISprite avatar = BattleUiHost.Get<UISprite>("UnitAvatar0");
        MarkednessManager.Instance.BeMarkedness("UnitAvatar0");
        Assert.Equal(30, avatar.depth);
        Assert.Equal(30, BattleUiHost.Get<UISprite>("UnitAvatar0/Sprite_SP").depth);
        Transform tip = BattleUiHost.Find("Prefab_ClickTips");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(avatar.transform.TransformPoint(0, 100, 0), tip.position);
        Assert.True(BattleUiHost.Hero().SkillComp.GetActiveSkill().IsActive);

        UIEventListener.Get(mask).onClick(mask);
        UIEventListener.Get(mask).onPress(mask, false);
        Assert.True(Frame("").gameObject.activeSelf);
        UIEventListener.Get(avatar.gameObject).onClick(avatar.gameObject);
        Assert.Equal("guide:log:BattleGuide:2:2", BattleUiHost.Lua("guide"));
        Assert.False(Frame("").gameObject.activeSelf || mask.activeSelf || tip.gameObject.activeSelf);
        Assert.Equal(0, avatar.depth);
    }

    [Fact]
    public void Job4_TheJumpButtonWinsAtTimeScaleOne()
    {
        BattleUiHost.Reset();
        BattleUiHost.Start(Drive(BattleEventType.Timing, 1009, 1));
        Assert.Equal(new Vector3(-520, 300, 0), BattleUiHost.Find("Battle_Button_Jump").localPosition);
        Time.timeScale = 0.5f;
        BattleUiHost.Click("Battle_Button_Jump");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(BattleApp.Instance.IsSkipBattle && BattleApp.Instance.IsPause);
        Assert.Equal(1, ((System.Collections.Generic.Dictionary<int, object>)BattleUiHost.Lua("body"))[1]);
    }
}
