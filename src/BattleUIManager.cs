/*
 * Builds and drives the battle screen's UI layer. Awake registers the single static Instance and
 * passes a wide-screen correction to a Lua function. Init then creates the hero avatars, the
 * countdown, combo and airborne popups, and the controls that BattleApp.BattleModel calls for.
 * During the fight, battle code calls the public Refresh and Show methods. These either convert a
 * world position to a UI position and spawn a popup prefab under m_UiPoolContainer, or look up the
 * matching BattleUnitAvatar in m_Avatars by Unit or uid. ShowBattleResult ends the flow by
 * notifying the result panel for the current mode, and Destory tears down the avatars and skill
 * bars and clears Instance.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LuaInterface;

/// <summary>
/// 战斗界面管理
/// </summary>
public class BattleUIManager : MonoBehaviour
{
    /// <summary>
    /// These are static rather than const because Init sets both to 0 when
    /// SystemConfig.APPSTORE_OPEN_SHIELD is on. Nothing in this class sets them back, so the
    /// lowered values stay for the rest of the process.
    /// </summary>
    public static int AutoBattleVIPLevel = 1;  //1
    public static int SkipBattleVIPLevel = 3; // 3
    /// <summary>
    /// Leader level thresholds. Reaching either the level here or the matching VIP level above
    /// unlocks the button; a player is refused only when below both.
    /// </summary>
    public const int AutoBattleLevel = 23;
    public const int SkipBattleLevel = 40;
    /// <summary>
    /// Parent object for every floating popup spawned by the Show methods. It is a public field and
    /// is never assigned here, so it must be set before any popup is shown.
    /// </summary>
    public Transform m_UiPoolContainer;

    /// <summary>
    /// Set in Awake and cleared in Destory, so it is null before the manager wakes and after
    /// teardown.
    /// </summary>
    public static BattleUIManager Instance;

    /// <summary>
    /// Filled by SetAvatar in the order of the left heroes. GetAvatar scans it linearly, so each
    /// lookup costs one pass over the list.
    /// </summary>
    private List<BattleUnitAvatar> m_Avatars = new List<BattleUnitAvatar>();
    /// <summary>
    /// Every bar made by CreateSkillProgressBar is kept here so that Destory can destroy it. Life
    /// bars are not tracked this way.
    /// </summary>
    private List<SkillProgressBar> m_SkillProgressBars = new List<SkillProgressBar>();

    private UILabel m_CountdownLabel;
    /// <summary>
    /// RefreshCountdown enables this tween the first time fewer than 20 seconds remain. Nothing
    /// here disables it again.
    /// </summary>
    private TweenColor m_CountdownTween;//控制倒计时的变色tween
    /// <summary>
    /// The effect and the m_AutoBattle art sprite are always switched together with BattleApp's
    /// auto-battle state, so the button shows that state.
    /// </summary>
    private GameObject m_AutoBattleEffect;
    private UISprite m_AutoBattle;

    private ShowHitsXn m_Combo;
    private ShowFuKong m_FuKong;
    private ShowFuKongLianji m_FuKongCombo;

    /// <summary>
    /// Both power totals are captured once at the end of Init. They are only compared by the skip
    /// handler, so later changes during the fight are not seen.
    /// </summary>
    private int m_LeftPowerValue; //我方战力值
    private int m_RightPowerValue; // 敌方战力值
    
    private GameObject m_Menu;
    private TweenScale m_LeftArenaAvatarTweenS;
    private TweenScale m_RightArenaAvatarTweenS;
    private TweenColor m_LeftArenaAvatarTweenA;
    private TweenColor m_RightArenaAvatarTweenA;
    /// <summary>
    /// True only for Ladder battles. When true, the auto button ignores clicks and auto battle
    /// cannot be turned off.
    /// </summary>
    private bool m_IsForceAutoBattle;

    private UISlider m_WorldBossPower;
    private ArtDigital m_WorldBossDamage;
    private Transform m_WorldBossDamageTran;

    /// <summary>
    /// These three references stay null until the first RefreshBattleConditionProgress call, which
    /// builds them lazily through SetBattleCondition.
    /// </summary>
    private UILabel m_BattleConditionContent;
    private Transform m_BattleConditionSuccess;
    private Transform m_BattleConditionFail;

    private string m_ConditionContent;
    private string m_ConditionProgress;

    private PassiveSkillTips m_PassiveSkillTips;

    /// <summary>
    /// Scratch reference reused by RefreshHP and RefreshSP. It keeps the last avatar looked up, or
    /// null if that unit had none.
    /// </summary>
    private BattleUnitAvatar m_TempAvatar;

    /// <summary>
    /// Destroys each avatar and skill bar and empties both lists, then drops the static Instance
    /// and a few cached references. The other cached fields keep their values.
    /// </summary>
    public void Destory()
    {
        for (int i = 0, len = m_Avatars.Count; i < len; i++)
            m_Avatars[i].Destroy();
        m_Avatars.Clear();

        for (int i = 0, len = m_SkillProgressBars.Count; i < len; i++)
            m_SkillProgressBars[i].Destroy();
        m_SkillProgressBars.Clear();

        Instance = null;
        m_CountdownLabel = null;
        m_CountdownTween = null;
        m_AutoBattle = null;
        m_Combo = null;
    }

    /// <summary>
    /// Instance is assigned before anything else, so other code can reach this manager as soon as
    /// it wakes. The screen correction runs once here, so later resolution changes are not
    /// reapplied.
    /// </summary>
    void Awake()
    {
        Instance = this;

        fixScreen();
    }

    /// <summary>
    /// Calls a global Lua function by name on mainLuaState.L. The array's items become the call's
    /// arguments. If the Lua state or the function is missing, the call is silently skipped, so a
    /// misspelled name fails without an error.
    /// </summary>
    public void CallMethod(object[] objs, string name)
    {
        if (mainLuaState.L == null)
        {
            return;
        }
        LuaFunction fun = mainLuaState.L.GetFunction(name);
        if (fun == null)
        {
            return;
        }
        // A null objs calls the function with no arguments, which is different from passing an
        // empty array's contents.
        if (objs != null)
        {
            fun.Call(objs);
        }
        else
        {
            fun.Call();
        }
    }

    public void fixScreen()
    {
        // Casting to float avoids integer division. For example, 1920/1080 in integers is 1, while
        // as floats it is about 1.78.
        float aspect = (float)Screen.width / (float)Screen.height;
        // The correction runs only for screens wider than about 2:1. The factor is the share of
        // width beyond a 1280x720 (16:9) layout, plus 1.03. For example, at 2340x1080 the 16:9
        // width is 1920, so factor = (2340-1920)/2340 + 1.03 ≈ 1.21.
        if (aspect > 1.99)
        {
            float factor = ((float)Screen.width - (1280.0f * Screen.height / 720.0f)) / Screen.width + 1.03f;

            // The Lua function receives this UI root object and the computed factor as its two
            // arguments.
            CallMethod(new object[] { this.gameObject, factor }, "gobal_fixScreen");
        }
    }

    /// <summary>
    /// The order matters. The avatars and shared popups are built first, then the mode-specific
    /// controls, and only then the two power totals used by the skip button. m_Menu and the arena
    /// or world-boss references exist only in the modes that create them. Model_AutoBattle and any
    /// mode not listed get no extra controls.
    /// </summary>
    public void Init()
    {
        SetAvatar(UnitManager.GetInstance().GetInitLeftHeros());
        SetBattleCountdown();

        SetCombo();
        SetFuKongTips();
        SetPassiveSkillTips();

        switch (BattleApp.BattleModel)
        {
            case BattleModel.Model_Story:
            case BattleModel.Model_Challenge:
                switch (NewMapStageModel.GetInstance().FightMode)
                {
                    case 1:

                        // Stages in chapter 1 of fight mode 1 get no menu, auto or skip button at
                        // all. Fight modes other than 1, 2 and 3 also get none.
                        if (NewMapStageModel.GetInstance().FightChpterId != 1) 
                        {
                            SetMenuUi();
                            SetAutoBattleButton(false);
                            SetSkipBattleButton();
                        }

                        break;

                    // Fight modes 2 and 3 get the pause menu and auto button but no skip button.
                    case 2:
                    case 3:
                        SetMenuUi();
                        SetAutoBattleButton(false);
                        break;
                }
                break;
            case BattleModel.Model_Tower:
                SetMenuUi();
                SetAutoBattleButton(false);
                break;
            case BattleModel.Model_Arena:
                SetArenaAvatarUi(0);
                SetAutoBattleButton(false);
                break;
            case BattleModel.Model_WorldBoss:
                SetWorldBossEngBar();
                SetAutoBattleButton(false);
                break;
            case BattleModel.Model_Ladder:
                // Type 1 makes the header read the rival from ArenaBattleChooseRivalModel; Arena
                // passes 0 for SkyArenaMenuModel.
                SetArenaAvatarUi(1);
                // Ladder forces auto battle on, whatever the saved preference or the leader's
                // level.
                SetAutoBattleButton(true);
                break;
            case BattleModel.Model_ThreeBrushes:
                SetAutoBattleButton(false);
                break;
            case BattleModel.Model_GuildBoss:
                SetAutoBattleButton(false);
                break;
            case BattleModel.Model_Maze:
                SetAutoBattleButton(false);
                break;

        }
        // The right total is read from the stage model in every mode, so in non-stage modes it
        // depends on whatever FightStageId holds; a value of 0 gives 0.
        m_LeftPowerValue = GetLeftTotalPower();
        m_RightPowerValue = GetRightTotalPower();

        // This runs after SetAutoBattleButton, so the starting auto state was decided with the old
        // VIP thresholds. Only later clicks see 0, where any VIP level of 0 or more unlocks.
        if (SystemConfig.APPSTORE_OPEN_SHIELD)
        {
            AutoBattleVIPLevel = 0;
            SkipBattleVIPLevel = 0;
        }
    }

    

    /// <summary>
    /// Creates the passive-skill tip at its starting x of -1150 and tells it to move to x -550 at
    /// the same height. The meaning of the last two arguments lies in PassiveSkillTips.
    /// </summary>
    private void SetPassiveSkillTips()
    {
        var skillTipsObj = UITools.CreatePrefabEx(-1150f, 208f, 0f, "Battle_PassiveSkillTips", gameObject);
        m_PassiveSkillTips = skillTipsObj.GetComponent<PassiveSkillTips>();
        m_PassiveSkillTips.Init(new Vector3(-1150, 208, 0), new Vector3(-550, 208, 0), 0.3f, 1);
    }

    /// <summary>
    /// The null check lets callers fire before Init has built the tip; such calls are ignored.
    /// </summary>
    public void ShowPassiveSkillTips(string avatarName, string skillName)
    {
        if (m_PassiveSkillTips != null)
        {
            m_PassiveSkillTips.Show(avatarName, skillName);
        }
    }

    #region 英雄头像UI

    //生成我方英雄头像UI
    void SetAvatar(List<Unit> units)
    {
        // Lays the avatars out in a row 172 units apart, centred on x = 0. For count 3: i = 0, 1,
        // 2 gives 0-172, 172-172 and 344-172, that is -172, 0 and 172. A single avatar sits at 0,
        // and an empty list creates nothing.
        int count = units.Count;
        for (int i = 0; i < count; i++)
        {
            // The y of -300 puts the row near the bottom of the screen. The avatars are then
            // scaled to 0.8 after creation.
            GameObject avatar = UITools.CreatePrefabEx(i * 172 - (count - 1) * 86, -300f, 0f, "Battle_Ui_UnitAvatar", gameObject);
            BattleUnitAvatar ava = avatar.GetComponent<BattleUnitAvatar>();
            avatar.name = "UnitAvatar" + i;
            avatar.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            ava.Init(units[i]);
            m_Avatars.Add(ava);

            
        }
    }

    #endregion

    #region 菜单相关

    /// <summary>
    /// Toggles BattleApp between paused and running. The menu is shown in both cases, so a click
    /// while paused resumes the battle with the menu open.
    /// </summary>
    void OnMenuClickHandler(GameObject go)
    {
        if (BattleApp.Instance.IsPause)
        {
            BattleApp.Instance.Resume();
        }
        else
        {
            BattleApp.Instance.Pause();
        }
        // m_Menu exists only after SetMenuUi, which also wires this handler, so the two are always
        // created together.
        m_Menu.SetActive(true);
    }

    /// <summary>
    /// 生成菜单UI
    /// </summary>
    private void SetMenuUi()
    {
        // The pause button sits at the top left. The menu is created at the centre and hidden at
        // the end of this method until the first click.
        GameObject menuBtn = UITools.CreatePrefabEx(-564f, 311f, 0, "Battle_Button_Pause", gameObject);
        UIEventListener.Get(menuBtn).onClick += OnMenuClickHandler;
        m_Menu = UITools.CreatePrefabEx(0f, 0, 0f, "Battle_Ui_Menu", gameObject);
        // The menu prefab must contain children named Button_Quit and Button_GoOn. FindChild
        // returns null otherwise, and the next lines would then fail.
        Transform tranQuit = m_Menu.transform.FindChild("Button_Quit");
        Transform tranGoOn = m_Menu.transform.FindChild("Button_GoOn");
        UIEventListener.Get(tranQuit.gameObject).onClick += OnQuitClickHandler;
        UIEventListener.Get(tranGoOn.gameObject).onClick += OnResumeClickHandler;
        m_Menu.SetActive(false);
    }

    /// <summary>
    /// 退出战斗
    /// </summary>
    /// <param name="go"></param>
    private void OnQuitClickHandler(GameObject go)
    {
        // The scene change to the main scene is passed to BattleApp.Destroy as its callback
        // instead of running here.
        BattleApp.DestroyCallBack cb = () =>
        {
            SceneManager.Instance.gotoScene(SceneManager.Instance.MainSceneName);
        };
        BattleApp.Instance.Destroy(cb);
    }

    /// <summary>
    /// 暂停窗口，继续战斗
    /// </summary>
    /// <param name="go"></param>
    private void OnResumeClickHandler(GameObject go)
    {
        // The menu is hidden before the battle resumes.
        m_Menu.SetActive(false);
        BattleApp.Instance.Resume();
    }

    /// <summary>
    /// 自动战斗
    /// </summary>
    private void SetAutoBattleButton(bool isForceAutoBattle = false)
    {
        // This is stored before the click listener is attached, so the handler always sees the
        // mode's setting.
        m_IsForceAutoBattle = isForceAutoBattle;
        GameObject autoBattleBtn = UITools.CreatePrefabEx(558f, -297f, 0, "Battle_Button_Automatic", gameObject);
        m_AutoBattle = autoBattleBtn.transform.FindChild("Sprite_ArtWord").GetComponent<UISprite>();
        // PlayerPrefs.GetInt returns 0 for a key that was never saved, so auto battle starts off
        // on first play.
        int savedAutoBattle = PlayerPrefs.GetInt("IsAutoBattle");

        m_AutoBattleEffect = EffectManager.GetInstance().PlayUIEffect(autoBattleBtn, "UI_ZhangDou_ZDZD");

        // A forced mode always turns auto on. Otherwise both the saved flag and the unlock are
        // needed. For example, a leader at level 20 with VIP 1 and a saved 1 passes through VIP 1
        // >= 1; the same leader with a saved 0 starts with auto off.
        if (m_IsForceAutoBattle || (savedAutoBattle == 1 && (Leader.Instance.Level >= AutoBattleLevel || Leader.Instance.VIPLevel >= AutoBattleVIPLevel)))
        {
            BattleApp.Instance.OpenAutoBattle();
            m_AutoBattle.spriteName = "9961";
            m_AutoBattleEffect.SetActive(true);
        }
        else
        {
            BattleApp.Instance.CloseAutoBattle();
            m_AutoBattle.spriteName = "9962";
            m_AutoBattleEffect.SetActive(false);
        }
        // The listener is added right after creation, and each call builds a new button, so the
        // method is meant to run once per battle.
        UIEventListener.Get(autoBattleBtn).onClick += OnAutoBattleClickHandler;
    }

    private void OnAutoBattleClickHandler(GameObject go)
    {

        // Forced modes swallow the click. Only Ladder shows a notice; any other forced mode would
        // ignore the click silently.
        if (m_IsForceAutoBattle)
        {
            if (BattleApp.BattleModel == BattleModel.Model_Ladder)
            {
                AlertInfo info = new AlertInfo();
                info.Content = "天梯争霸赛中无法取消自动战斗";
                AlertView.GetInstance().Alert("tips_fankui_zidong", info, "CLOSE_TIME");
            }
            return;
        }
        // Locked only when both the level and the VIP level are short. For example, level 10 with
        // VIP 0 is refused, while level 10 with VIP 1 may toggle.
        if (Leader.Instance.Level < AutoBattleLevel && Leader.Instance.VIPLevel < AutoBattleVIPLevel)
        {
            AlertInfo info = new AlertInfo();
            info.Content = "自动使用技能\n战队等级" + AutoBattleLevel + "或者VIP" + AutoBattleVIPLevel + "开放";
            AlertView.GetInstance().Alert("tips_fankui_zidong", info, "CLOSE_TIME");
            return;
        }
        // The toggle reads BattleApp's current state rather than the sprite. The choice is saved
        // so the next battle's SetAutoBattleButton restores it.
        if (BattleApp.Instance.IsAutoBattle)
        {
            BattleApp.Instance.CloseAutoBattle();
            m_AutoBattle.spriteName = "9962";
            PlayerPrefs.SetInt("IsAutoBattle", 0);
            m_AutoBattleEffect.SetActive(false);
        }
        else
        {
            BattleApp.Instance.OpenAutoBattle();
            m_AutoBattle.spriteName = "9961";
            PlayerPrefs.SetInt("IsAutoBattle", 1);
            m_AutoBattleEffect.SetActive(true);
        }
    }

    /// <summary>
    /// 跳过战斗
    /// </summary>
    private void SetSkipBattleButton()
    {
        // The button sits left of the auto button. Init creates it only for fight mode 1 outside
        // chapter 1.
        GameObject skipBattleBtn = UITools.CreatePrefabEx(432f, -297f, 0, "Battle_Button_Skip", gameObject);
        UIEventListener.Get(skipBattleBtn).onClick += OnSkipBattleClickHandler;
    }

    /// <summary>
    /// 跳过战斗点击
    /// </summary>
    /// <param name="go"></param>
    private void OnSkipBattleClickHandler(GameObject go)
    {
        // Same unlock rule as auto battle: level 40 or the skip VIP level. Both must be short for
        // the refusal.
        if (Leader.Instance.Level < SkipBattleLevel && Leader.Instance.VIPLevel < SkipBattleVIPLevel)
        {
            AlertInfo info = new AlertInfo();
            info.Content = "跳过本场战斗\n战队等级" + SkipBattleLevel + "或者VIP" + SkipBattleVIPLevel + "开放";
            AlertView.GetInstance().Alert("tips_fankui_zidong", info, "CLOSE_TIME");
            return;
        }
        // A skip is allowed when the left total is equal to or above the right one. For example,
        // 5000 against 5200 is refused, and 5200 against 5200 passes. A right total of 0 lets any
        // team skip.
        if (m_LeftPowerValue < m_RightPowerValue)
        {
            AlertInfo info = new AlertInfo();
            info.Content = "抱歉，只能为您跳过敌方战力低于我方的战斗";
            AlertView.GetInstance().Alert("tips_fankui_zidong", info, "CLOSE_TIME");
            return;
        }
        // Time runs at normal speed again, the skip flag is set, and the battle is paused before
        // the result is reported as a win. The result code can therefore read IsSkipBattle.
        Time.timeScale = 1;
        BattleApp.Instance.IsSkipBattle = true;
        BattleApp.Instance.Pause();
        ShowBattleResult(true);
    }

    #endregion

    #region 战斗倒计时
    /// <summary>
    /// 战斗倒计时
    /// </summary>
    private void SetBattleCountdown()
    {
        // The countdown label and its colour tween are both found under this prefab.
        // RefreshCountdown depends on both being present.
        var countdown = UITools.CreatePrefabEx(0, 320f, 0, "Battle_Ui_Countdown", gameObject);
        m_CountdownLabel = countdown.GetComponentInChildren<UILabel>();
        m_CountdownTween = countdown.GetComponentInChildren<TweenColor>();
    }

    #endregion

    #region 伤害相关UI

    /// <summary>
    /// 连击
    /// </summary>
    private void SetCombo()
    {
        // Sets up the hit counter. It starts at zero, and the named locals hold the arguments'
        // meanings.
        GameObject combo = UITools.CreatePrefabEx(400f, 90f, 0, "Prefab_HitsXn", gameObject);
        m_Combo = combo.GetComponent<ShowHitsXn>();

        int hitsValue = 0; //连击数
        int hitsXnScale = 9; //X转化成几位数
        int hitsSize = 60;  //连击数字母大小
        int xnSize = 80;  //X字母大小
        int spriteNumberID = 9189; //5位图集起始ID
        float showHitsTime = 4f; //颜色变色时间
        m_Combo.InitHitsXn(hitsValue, hitsXnScale,
                hitsSize, xnSize, spriteNumberID, showHitsTime);
        // Kept hidden until ShowCombo first activates it.
        combo.SetActive(false);


    }

    private void SetFuKongTips()
    {
        // Both airborne popups live under one prefab and are found by child name, so renaming a
        // child breaks the lookup.
        GameObject prefab_Flights = UITools.CreatePrefabEx(-640f, -60f, 0, "Prefab_Flights", gameObject);
        Transform tran = prefab_Flights.transform;
        Transform ShowFuKongTran = tran.FindChild("SpriteText_Flight");
        m_FuKong = ShowFuKongTran.GetComponent<ShowFuKong>();//生成腾空提示
        Transform ShowFuKongComboTran = tran.FindChild("SpriteText_FlightHits");
        m_FuKongCombo = ShowFuKongComboTran.GetComponent<ShowFuKongLianji>(); //生成腾空连击
        // The 2 and the effect offsets 80 and 0 go to ShowFuKongLianji. Their use is decided
        // there.
        m_FuKongCombo.SetMaxToggleTime(2f);
        m_FuKongCombo.SetEffectName("Effect_Lightning", 80f, 0f);

    }

    #endregion

    #region 战斗界面
    /// <summary>
    /// Builds the top versus bar used by Arena and Ladder. The left side always shows the leader's
    /// name, avatar and card total. The right side comes from the rival model selected by type. The
    /// tweens cached here are the only ones ShowAnimation plays.
    /// </summary>
    private void SetArenaAvatarUi(int type)
    {
        // Each side's digits are given a different starting sprite id, and the power values are
        // given 7 as the digit argument.
        Transform arenaBattleBgPrefab = UITools.CreatePrefabEx(0, 330f, 0, "Battle_Ui_Top_SkyArena", gameObject).transform;
        Transform LeftAvatarBorder = arenaBattleBgPrefab.FindChild("Container_LeftSide/Sprite_Border0");
        m_LeftArenaAvatarTweenS = LeftAvatarBorder.GetComponentInChildren<TweenScale>();
        m_LeftArenaAvatarTweenA = LeftAvatarBorder.GetComponentInChildren<TweenColor>();
        Transform RightAvatarBorder = arenaBattleBgPrefab.FindChild("Container_RightSide/Sprite_Border0");
        m_RightArenaAvatarTweenS = RightAvatarBorder.GetComponentInChildren<TweenScale>();
        m_RightArenaAvatarTweenA = RightAvatarBorder.GetComponentInChildren<TweenColor>();
        var leftAvatar = LeftAvatarBorder.FindChild("Sprite_Avatar").gameObject.GetComponent<AvatorComponent>();
        var rightAvatar = RightAvatarBorder.FindChild("Sprite_Avatar").gameObject.GetComponent<AvatorComponent>();
        UILabel leftName = arenaBattleBgPrefab.FindChild("Container_LeftSide/Label_Name").gameObject.GetComponent<UILabel>();
        UILabel rightName = arenaBattleBgPrefab.FindChild("Container_RightSide/Label_Name").gameObject.GetComponent<UILabel>();
        ArtDigital leftPower = arenaBattleBgPrefab.FindChild("Container_LeftSide/Container_Power").gameObject.GetComponent<ArtDigital>();
        leftPower.InitArtDigital(9570);
        leftPower.SetValue(GetLeftTotalPower(), 7);
        ArtDigital rightPower = arenaBattleBgPrefab.FindChild("Container_RightSide/Container_Power").gameObject.GetComponent<ArtDigital>();
        rightPower.InitArtDigital(9580);
        leftName.text = Leader.Instance.PlayerName;
        leftAvatar.SetAvatorId(Leader.Instance.Avartor);
        // 0 is passed by Arena and reads SkyArenaMenuModel. Any other value reads
        // ArenaBattleChooseRivalModel.
        if (type == 0)
        {
            rightName.text = SkyArenaMenuModel.GetInstance().FighterName;
            rightAvatar.SetAvatorId((int)SkyArenaMenuModel.GetInstance().FighterHead);
            rightPower.SetValue(SkyArenaMenuModel.GetInstance().enemyGs, 7);
        }
        else
        {
            rightName.text = ArenaBattleChooseRivalModel.GetInstance().fighter_name;
            rightAvatar.SetAvatorId((int)ArenaBattleChooseRivalModel.GetInstance().fighter_head);
            rightPower.SetValue(ArenaBattleChooseRivalModel.GetInstance().enemyGs, 7);
        }

    }
    /// <summary>
    /// Only Arena and Ladder have these tweens, so other modes do nothing here. Resetting before
    /// PlayForward replays each tween from its start on every call.
    /// </summary>
    public void ShowAnimation()
    {
        switch (BattleApp.BattleModel)
        {
            case BattleModel.Model_Arena:
            case BattleModel.Model_Ladder:
                m_LeftArenaAvatarTweenA.ResetToBeginning();
                m_LeftArenaAvatarTweenA.PlayForward();
                m_LeftArenaAvatarTweenS.ResetToBeginning();
                m_LeftArenaAvatarTweenS.PlayForward();
                m_RightArenaAvatarTweenA.ResetToBeginning();
                m_RightArenaAvatarTweenA.PlayForward();
                m_RightArenaAvatarTweenS.ResetToBeginning();
                m_RightArenaAvatarTweenS.PlayForward();
                break;
        }
    }

    #endregion

    #region 野外BOSS战斗界面
    /// <summary>
    /// 野外boss战斗界面Ui显示
    /// </summary>
    private void SetWorldBossEngBar()
    {
        // Builds the world-boss bar, caches the HP slider and damage digits, and looks up the boss
        // avatar from the current boss id. The bar and counter then start at 0.
        Transform poolPrefab = UITools.CreatePrefabEx(0, 270f, 0, "Battle_Ui_Top_WorldBoss", gameObject).transform;
        m_WorldBossPower = poolPrefab.FindChild("Container_HP").GetComponent<UISlider>();
        m_WorldBossDamage = poolPrefab.FindChild("Container_Damage").GetComponent<ArtDigital>();
        m_WorldBossDamageTran = poolPrefab.FindChild("Container_Damage/Locate_DamageValue");
        m_WorldBossDamage.InitArtDigital(9580);
        AvatorComponent wbHeadSprite = poolPrefab.FindChild("Container_Icon/Sprite_Icon").GetComponent<AvatorComponent>();
        // The boss id must be a key of WorldBossSkillsDictionary for the current boss.
        WorldBossSkills wbInfo = GameData.Instance.WorldBossSkillsDictionary[WorldBossModel.GetInstance().bossID] as WorldBossSkills;
        // bossAvatarId is stored as a string. int.Parse throws a FormatException if it is not a
        // whole number.
        wbHeadSprite.SetAvatorId((int.Parse(wbInfo.bossAvatarId)));
        RefreshWorldBossPowerBar(0);
        RefreshWorldBossDamage(0);
    }

    public void RefreshWorldBossPowerBar(float power)
    {
        // The slider takes a fraction, from 0 for an empty bar to 1 for a full one.
        m_WorldBossPower.value = power;
    }

    public void RefreshWorldBossDamage(int damage)
    {
        // The damage value is given 9 as the digit argument, two more than the arena power totals.
        m_WorldBossDamage.SetValue(damage, 9);
    }



    #endregion

    #region  战斗条件UI

    /// <summary>
    /// 战斗条件
    /// </summary>
    private void SetBattleCondition()
    {
        // Composes the stage's pass condition into text, reading iParams differently for each
        // condition type. A type not listed leaves the text empty. Both result markers start
        // hidden.
        Transform battleCondition = UITools.CreatePrefabEx(-597f, 239f, 0f, "Battle_Ui_Condition", gameObject).transform;
        m_BattleConditionContent = battleCondition.GetComponentInChildren<UILabel>();
        m_BattleConditionSuccess = battleCondition.FindChild("Sprite_CondSuccess");
        m_BattleConditionFail = battleCondition.FindChild("Sprite_CondFail");
        StagePassCondition condition = NewMapStageModel.GetInstance().GetStagePassCondition();
        string content = string.Empty;
        switch (condition.cond)
        {
            case NewMapStageModel.StagePassCondType.TIME_LIMIT:
                content = "在" + condition.iParams[0] + "秒内完成战斗";
                break;
            case NewMapStageModel.StagePassCondType.INSTANT_CMD_LIMIT:
                // iParams[0] picks the direction and iParams[1] the count. For example, [1, 3]
                // gives "at most 3" and [0, 3] gives "at least 3". A count of 0 means no uses at
                // all, whatever the direction.
                int minus = condition.iParams[0];
                int cmd = condition.iParams[1];
                if (cmd == 0)
                {
                    content = "本次战斗不可发动必杀";
                    break;
                }
                if (minus == 0)
                {
                    content = "必杀发动次数至少：" + cmd;
                }
                else {
                    content = "必杀发动次数不超过：" + cmd;
                }

                break;
            case NewMapStageModel.StagePassCondType.LAST_MONSTER_NOT_INSTANT_KILL:
                int equlMinus = condition.iParams[0];

                // Only a value of exactly 1 gives the "must be killed by an active skill" text;
                // any other value gives the opposite rule.
                if (equlMinus == 1)
                {
                    content = "最后一个怪物必须被主动技能杀死";
                }
                else
                {
                    content = "最后一个怪不能被主动技能杀死";
                }

                break;
            case NewMapStageModel.StagePassCondType.COMBO_CONT:
                content = "连打目标：" + condition.iParams[0];
                break;
            case NewMapStageModel.StagePassCondType.OUR_HERO_DIE_CONT:
                content = "我方阵亡人数不超过：" + condition.iParams[0];
                break;
        }
        // The composed text is kept in m_ConditionContent. RefreshBattleConditionProgress adds the
        // progress figures to it on every refresh.
        m_ConditionContent = content;
        m_BattleConditionSuccess.gameObject.SetActive(false);
        m_BattleConditionFail.gameObject.SetActive(false);
    }

    public void RefreshBattleConditionResult(bool isSuccess)
    {
        // Shows one marker and leaves the other as it is. Neither marker is hidden again here.
        if (isSuccess)
        {
            m_BattleConditionSuccess.gameObject.SetActive(true);
        }
        else
        {
            m_BattleConditionFail.gameObject.SetActive(true);
        }
    }

    public void RefreshBattleConditionProgress(List<int> pas)
    {
        // The first call builds the condition UI, so RefreshBattleConditionProgress must run
        // before RefreshBattleConditionResult.
        if (m_BattleConditionContent == null)
        {
            SetBattleCondition();
        }
        if (pas != null)
        {
            // pas needs at least two items: current value, then target. For example, text
            // "连打目标：10" with [4, 10] becomes "连打目标：10( 4 / 10 )".
            m_BattleConditionContent.text = m_ConditionContent + "( " + pas[0] + " / " + pas[1] + " )";

        }
        else
        {
            m_BattleConditionContent.text = m_ConditionContent;
        }


    }

    #endregion

    #region 更新属性UI

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    /// <param name="value">时间</param>
    public void RefreshCountdown(int value)
    {

        // The tween is enabled the first time value drops below 20 and stays on. For example, 20
        // leaves it off and 19 turns it on.
        if (value < 20 && !m_CountdownTween.enabled)
        {
            m_CountdownTween.enabled = true;
        }
        // GameTools.GetFormatTimeBySecond formats the remaining seconds.
        m_CountdownLabel.text = GameTools.GetFormatTimeBySecond(value);
    }

    /// <summary>
    /// 刷新HP
    /// </summary>
    /// <param name="value">hp百分比</param>
    public void RefreshHP(Unit unit, float value)
    {
        // Units with no avatar make GetAvatar return null and are skipped, so HP changes of other
        // units cause no error.
        m_TempAvatar = GetAvatar(unit);
        if (m_TempAvatar != null)
        {
            m_TempAvatar.RefreshHP(value);
        }
    }

    /// <summary>
    /// 刷新命令点
    /// </summary>
    /// <param name="value">命令点百分比</param>
    public void RefreshSP(Unit unit, float value)
    {
        m_TempAvatar = GetAvatar(unit);
        if (m_TempAvatar != null)
        {
            m_TempAvatar.RefreshSP(value);
        }
    }

    #endregion

    #region 战斗表现UI

    /// <summary>
    /// 生成伤害UI
    /// </summary>
    /// <param name="value">伤害值</param>
    /// <param name="pos">3D世界位置</param>
    public void ShowDamage(int value, Vector3 pos, UnitSideType unitSide)
    {
        // Maps the world position to the UI and spawns the popup under the pool container. The
        // side picks one of two starting sprite ids; the other arguments are the same for both
        // sides.
        Vector3 v = BattleApp.Instance.WorldToUIPostion(pos);
        GameObject damageUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_DamageValue", m_UiPoolContainer.gameObject);
        ShowDamageValue damageValue = damageUi.GetComponent<ShowDamageValue>();
        // Any side other than Left uses the second id.
        if (unitSide == UnitSideType.Left)
        {
            damageValue.initShowDamageValue(value, 9814, 0.6f, 0, 60, 0);
        }
        else
        {
            damageValue.initShowDamageValue(value, 9265, 0.6f, 0, 60, 0);
        }
    }

    /// <summary>
    /// 展示英雄头像死亡效果
    /// </summary>
    /// <param name="uid">标识</param>
    public void ShowAvatarDeathEffect(int uid)
    {
        // uid must belong to an avatar. Otherwise GetAvatar returns null and the Dead call throws.
        BattleUnitAvatar ava = GetAvatar(uid);
        ava.Dead();
    }

    /// <summary>
    /// 生成腾空提示特效
    /// </summary>
    public void ShowFuKong()
    {
        m_FuKong.Show();
    }

    public void HideFuKong()
    {
        m_FuKong.Hide();
    }

    /// <summary>
    /// 生成被连腾空提示特效
    /// </summary>
    public void ShowFuKongBeHit()
    {
        m_FuKongCombo.Show();
    }

    public void HideFuKongBeHit()
    {
        // Hides this popup by deactivating its object, unlike HideFuKong, which calls the
        // component's Hide.
        m_FuKongCombo.gameObject.SetActive(false);
    }

    /// <summary>
    /// 是否展现战斗UI层
    /// </summary>
    /// <param name="value"></param>
    public void SetUiVisible(bool value)
    {
        // Deactivating the manager's object also hides every child UI built under it.
        gameObject.SetActive(value);
    }

    /// <summary>
    /// 生成击倒效果
    /// </summary>
    /// <param name="pos">3D位置</param>
    public void ShowKO(Vector3 pos)
    {
        // KO sits 0.3 units above the unit; most other text popups use 0.6.
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.3f, pos.z));
        GameObject koUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_K_O", m_UiPoolContainer.gameObject);
        ShowK_O show = koUi.GetComponent<ShowK_O>();
        show.initShowK_O(0.7f);
    }


    /// <summary>
    /// 生成反弹 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="pos"></param>
    /// <param name="unitSide"></param>
    public void ShowReflect(int value, Vector3 pos, UnitSideType unitSide)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(pos);
        GameObject damageUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_DamageValue", m_UiPoolContainer.gameObject);
        ShowDamageValue damageValue = damageUi.GetComponent<ShowDamageValue>();
        if (unitSide == UnitSideType.Left)
        {
            // Same prefab and ids as ShowDamage, but with 30 and 15 in place of 0 and 60.
            damageValue.initShowDamageValue(value, 9814, 0.6f, 30f, 15f, 0);
        }
        else
        {
            damageValue.initShowDamageValue(value, 9265, 0.6f, 30f, 15f, 0);
        }
    }

    /// <summary>
    /// 生成治疗UI效果
    /// </summary>
    /// <param name="value">治疗值</param>
    /// <param name="pos">3D位置</param>
    public void ShowCrue(int value, Vector3 pos, bool isBuff)
    {

        Vector3 v = BattleApp.Instance.WorldToUIPostion(pos);
        GameObject cueUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_CureValue", m_UiPoolContainer.gameObject);
        ShowCureValue cueValue = cueUi.GetComponent<ShowCureValue>();
        // Buff healing passes -30 and 15 in place of 0 and 60, mirroring the reflect popup's 30.
        if (isBuff)
        {
            cueValue.initShowCureValue(value, 9275, 0.6f, -30, 15, 0);
        }
        else
        {
            cueValue.initShowCureValue(value, 9275, 0.6f, 0, 60, 0);
        }
    }

    /// <summary>
    /// 技能打断
    /// </summary>
    /// <param name="pos"></param>
    public void ShowSkillBreak(Vector3 pos)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        // This prefab gets no component set-up after it spawns.
        UITools.UIAnimEffectAppear(v.x, v.y, 0, "Battle_Effect_SkillBreak", m_UiPoolContainer.gameObject);
    }

    /// <summary>
    /// 免疫效果
    /// </summary>
    /// <param name="pos"></param>
    public void ShowImmune(Vector3 pos)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        GameObject immuneUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_Immune", m_UiPoolContainer.gameObject);
        ShowImmune immune = immuneUi.GetComponent<ShowImmune>();
        immune.initShowImmune(0.4f);
    }

    /// <summary>
    /// 打断展示
    /// </summary>
    /// <param name="pos"></param>
    public void ShowDisrupt(Vector3 pos)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        GameObject disUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_Disrupt", m_UiPoolContainer.gameObject);
        ShowDisrupt dis = disUi.GetComponent<ShowDisrupt>();
        dis.initShowDisrupt(0.4f);
    }

    /// <summary>
    /// 展示吸收
    /// </summary>
    /// <param name="pos"></param>
    public void ShowAssimilate(Vector3 pos)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        GameObject assimilateUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_Assimilate", m_UiPoolContainer.gameObject);
        // Absorption reuses the ShowImmune component with its own prefab.
        ShowImmune assimilate = assimilateUi.GetComponent<ShowImmune>();
        assimilate.initShowImmune(0.4f);
    }

    /// <summary>
    /// 展示暴击效果
    /// </summary>
    /// <param name="pos"></param>
    public void ShowCrit(int value, Vector3 pos, bool isSkillCrit, UnitSideType unitSide)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        GameObject critUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_Crit", m_UiPoolContainer.gameObject);
        ShowCrit crit = critUi.GetComponent<ShowCrit>();
        // A skill crit passes 1 as its last value, and other crits pass 0.7. The side picks the
        // starting sprite id in both cases.
        if (isSkillCrit)
        {
            if (unitSide == UnitSideType.Left)
            {
                crit.initShowCrit(value, 9834, 1f);
            }
            else
            {
                crit.initShowCrit(value, 9824, 1f);
            }
        }
        else
        {
            if (unitSide == UnitSideType.Left)
            {
                crit.initShowCrit(value, 9834, 0.7f);
            }
            else
            {
                crit.initShowCrit(value, 9824, 0.7f);
            }
        }
    }

    /// <summary>
    /// 展示躲闪效果
    /// </summary>
    /// <param name="pos"></param>
    public void ShowDodge(Vector3 pos)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        // The dodge popup spawns Prefab_Recovery and drives it through ShowRecovery.
        GameObject dodgeUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, "Prefab_Recovery", m_UiPoolContainer.gameObject);
        ShowRecovery recovery = dodgeUi.GetComponent<ShowRecovery>();
        recovery.initShowRecovery(0.4f);
    }

    /// <summary>
    /// 展示文字动画，名字要和具有动画播放的Prefab名字一样并且路径要在PoolContainer根目录下
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="name"></param>
    public void ShowCommonTextEffect(Vector3 pos, string name)
    {
        Vector3 v = BattleApp.Instance.WorldToUIPostion(new Vector3(pos.x, pos.y + 0.6f, pos.z));
        // name must be a prefab that UIAnimEffectAppear can spawn under the pool container and
        // that carries a BattleCommonEffect. Otherwise effect is null and Play throws.
        GameObject effectUi = UITools.UIAnimEffectAppear(v.x, v.y, 0, name, m_UiPoolContainer.gameObject);
        BattleCommonEffect effect = effectUi.GetComponent<BattleCommonEffect>();
        effect.Play();
    }

    /// <summary>
    /// 生成连击UI
    /// </summary>
    /// <param name="damage">总伤害</param>
    public void ShowCombo(int damage)
    {
        // The "combos" event is sent before the counter is shown.
        CombosEvent ce = new CombosEvent("combos");
        LEventManager.GetInstance().DispatchEvent(ce);
        m_Combo.gameObject.SetActive(true);

        // The second StartHits argument is true when no combo was running, starting a new chain,
        // and false to extend the current one.
        if (BattleApp.Instance.IsCombo)
        {
            m_Combo.StartHits(damage, false);
        }
        else
        {
            m_Combo.StartHits(damage, true);
        }
        // Resetting ComboPassTime and setting IsCombo keeps the combo state in BattleApp, so the
        // next hit within the same combo takes the false branch above.
        BattleApp.Instance.ComboPassTime = 0;
        BattleApp.Instance.IsCombo = true;
    }

    #endregion

    #region 显示tips相关

    /// <summary>
    /// 当要死亡时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenTargetDead(UnitPropData unit)
    {
        // The six ShowTipsWhen methods differ only in the code passed to GetAvatarTips, 1 to 6.
        // Each throws if the uid has no avatar.
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 5));
    }

    /// <summary>
    /// 当要闪避时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenMissingTarget(UnitPropData unit)
    {
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 1));
    }

    /// <summary>
    /// 当主动技能还在CD时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenActiveSkillCDing(UnitPropData unit)
    {
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 2));
    }

    /// <summary>
    /// 当主动技能被打断时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenActiveSkillBeBroke(UnitPropData unit)
    {
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 3));
    }

    /// <summary>
    /// 当被强制改变状态时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenBeControlled(UnitPropData unit)
    {
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 4));
    }

    /// <summary>
    /// 当死亡时，显示tips
    /// </summary>
    /// <param name="unit"></param>
    public void ShowTipsWhenDead(UnitPropData unit)
    {
        BattleUnitAvatar ava = GetAvatar(unit.Uid);
        ava.ShowTips(BattleUIModel.GetInstance().GetAvatarTips(unit.Config.id, (int)unit.Config.profession, 6));
    }
    #endregion

    #region 战斗结束展现

    /// <summary>
    /// 战斗结束UI发出通知，通知打开战斗结果面板
    /// </summary>
    /// <param name="isWin"></param>
    public void ShowBattleResult(bool isWin)
    {
        BattleApp.DestroyCallBack cb = () =>
        {
            SceneManager.Instance.gotoScene(SceneManager.Instance.MainSceneName);
        };
        //更新命令牌使用次数
        foreach (RoleCardInfo roleCard in Leader.Instance.CardList)
        {
            roleCard.OnceCommandList.Clear();
        }

        // The command lists of every card are cleared before this, in every mode, including modes
        // that send no notification. Key 0 holds the statistics manager and key 1 holds 1 for a
        // win or 0 for a loss.
        Dictionary<int, object> resultTable = new Dictionary<int, object>();
        switch (BattleApp.BattleModel)
        {
            case BattleModel.Model_Ladder:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("arena_battle_choose_rival", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_Story:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("NewStageItem", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_Arena:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("sky_arena_menu", "BATTLE_END", resultTable);
                break;
            // Auto-battle mode skips the result panel and goes straight back to the main scene.
            // Model_Challenge and any mode not listed do nothing beyond the clearing above.
            case BattleModel.Model_AutoBattle:
                BattleApp.Instance.Destroy(cb);
                break;
            case BattleModel.Model_Tower:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("tower_battle", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_WorldBoss:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("worldBoss", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_ThreeBrushes:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                UIManager.GetInstance().SendNotification("three_brushes", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_GuildBoss:
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                // Guild boss results also list each right-side monster whose CardSignId is above
                // 0, under key 2.
                ArrayList bossList = new ArrayList();
                Dictionary<int, UnitPropData> subDataGuild = UnitManager.GetInstance().GetAllData();
                foreach (UnitPropData item in subDataGuild.Values)
                {
                    if (item.Side == UnitSideType.Right && item.Type == UnitType.Monster&&item.CardInfo.CardSignId>0)
                    {
                        Hashtable data = new Hashtable();
                        data["id"] = item.CardInfo.CardSignId.ToString();
                        // Remaining HP is rounded up, so a monster left with 1234.2 HP reports
                        // 1235, and any HP above 0 never reports as 0.
                        data["val"] = System.Math.Ceiling(item.GetRealProp(UnitPropType.CUR_HP));
                        bossList.Add(data);
                    }
                }
                resultTable[2] = bossList;
                UIManager.GetInstance().SendNotification("guildBoss", "BATTLE_END", resultTable);
                break;
            case BattleModel.Model_Maze://新增的迷宫类型
                resultTable[0] = BattleStatisticalManager.GetInstance();
                resultTable[1] = isWin ? 1 : 0;
                Debuger.LogError("迷宫战斗结束通知....................");
                UIManager.GetInstance().SendNotification("maze", "BATTLE_END", resultTable);
                break;
        }
    }

    #endregion

    #region 静态方法
    /// <summary>
    /// 主页战斗的回调函数
    /// </summary>
    private static BattleApp.DestroyCallBack m_MainBattleCallBack;


    /// <summary>
    /// 战斗结算结束后的回调方法
    /// </summary>
    private static BattleApp.DestroyCallBack m_SettlementEndCallBack;
    #endregion

    #region 显示UI暂停和恢复

    /// <summary>
    /// 暂停UI部分
    /// </summary>
    public void PauseAvatarUI()
    {
        // Pauses each avatar in list order. ResumeAvatarUI below undoes it in the same way.
        for (int i = 0, len = m_Avatars.Count; i < len; i++)
        {
            m_Avatars[i].Pause();
        }
    }

    /// <summary>
    /// 恢复UI部分
    /// </summary>
    public void ResumeAvatarUI()
    {
        for (int i = 0, len = m_Avatars.Count; i < len; i++)
        {
            m_Avatars[i].Resume();
        }
    }
    #endregion

    #region 刷新UI展示
    /// <summary>
    /// 展示模型SP增加效果
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="value"></param>
    public void ShowSPAddEffect(int uid, float value)
    {
        // No null check is made, so the uid must belong to an avatar.
        BattleUnitAvatar avatar = GetAvatar(uid);
        avatar.ShowSpAddEffect(value);
    }   

    /// <summary>
    /// 根据单位获得头像管理实例
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    private BattleUnitAvatar GetAvatar(Unit unit)
    {
        // Returns the first avatar whose Unit equals the argument under ==, or null when none
        // does.
        for (int i = 0, len = m_Avatars.Count; i < len; i++)
        {
            if (m_Avatars[i].Unit == unit)
            {
                return m_Avatars[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据ID获得头像管理实例
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    private BattleUnitAvatar GetAvatar(int uid)
    {
        // Matches on Uid and returns the first hit, so a duplicate uid always resolves to the
        // earlier avatar.
        for (int i = 0, len = m_Avatars.Count; i < len; i++)
        {
            if (m_Avatars[i].Uid == uid)
            {
                return m_Avatars[i];
            }
        }
        return null;
    } 
       #endregion

    #region 生命条
    public void CreateLifeBar(Unit unit)
    {
        // The side is taken from InitSide. Each side can turn its bars off with the Never display
        // model, in which case nothing is spawned.
        if (unit.AttributeComp.Prop.InitSide == UnitSideType.Left)
        {
            if (BattleApp.Instance.OurSideHpBarDisplayModel == BattleHPBarDisplayModel.Never)
            {
                return;
            }
            // The bar comes from the UI pool and is not stored, so Destory does not touch it.
            Transform tran = PoolTool.SpawnUI(UiName.LIFE_BAR_LEFT, 10);
            LifeBar lb = tran.GetComponent<LifeBar>();

            lb.Init(unit);
        }
        else
        {
            if (BattleApp.Instance.EnemyHpBarDisplayModel == BattleHPBarDisplayModel.Never)
            {
                return;
            }
            Transform tran = PoolTool.SpawnUI(UiName.LIFE_BAR_RIGHT, 10);
            LifeBar lb = tran.GetComponent<LifeBar>();
            lb.Init(unit);
        }
    }
    #endregion

    #region 技能蓄力进度条

    public void CreateSkillProgressBar(Unit unit)
    {
        SkillProgressBar spb;
        // Unlike life bars, each skill bar is recorded so that Destory can destroy it.
        Transform tran = PoolTool.SpawnUI(UiName.SKILL_PROGRESS_BAR, 10);
        spb = tran.GetComponent<SkillProgressBar>();
        spb.Init(unit);
        m_SkillProgressBars.Add(spb);
    }

    #endregion

    #region 战力值
    /// <summary>
    /// 获得我方总战力
    /// </summary>
    /// <returns></returns>
    private int GetLeftTotalPower()
    {
        //加从左边上场获得数据
        int count = Leader.Instance.CardList.Count;
        // Sums GetFightValue over every card in the leader's CardList. For example, cards worth
        // 1200, 1500 and 900 total 3600. An empty list gives 0.
        int powerTotal = 0;
        RoleCardInfo roleCard = null;
        for (int i = 0; i < count; i++)
        {
            // The as cast gives null for an item that is not a RoleCardInfo, and the next line
            // would then throw.
            roleCard = Leader.Instance.CardList[i] as RoleCardInfo;
            powerTotal += roleCard.GetFightValue();
        }
        return powerTotal;
    }

    /// <summary>
    /// 获得敌方总战力
    /// </summary>
    /// <returns></returns>
    private int GetRightTotalPower()
    {
        //获取敌方战力
        int stageId = NewMapStageModel.GetInstance().FightStageId;
        // A stage id of 0 means no stage, so the enemy power is 0 and any team may skip.
        if (stageId == 0)
        {
            return 0;
        }
        else
        {
            int mode = NewMapStageModel.GetInstance().FightMode;
            StageItem stageItem = GameData.Instance.StageDictionary[stageId] as StageItem;
            if (stageItem != null)
            {
                // RecommendFightValue holds one figure per fight mode, separated by '#'. FightMode
                // counts from 1.
                string[] modePowers = stageItem.RecommendFightValue.Split(new char[] { '#' });
                // For example, "3000#4500#6000" with mode 2 returns 4500. A mode of 0 or 4 falls
                // through to 0. A figure that is not a whole number makes int.Parse throw.
                if (mode <= modePowers.Length && mode>0)
                {
                    return int.Parse(modePowers[mode - 1]);
                }
            }
        }
        return 0;
    }

    #endregion

}
