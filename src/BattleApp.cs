/*
 * Runs one battle as a scene singleton: Awake publishes Instance and TearDown clears it, so
 * bullets, units and UI reach the fight statically. The state goes from Ready to Combat at the end
 * of Start, and End moves it to Win or Fail. Update advances timers, units, countdown and combo
 * window with one deltaTime only while in Combat and not paused. Pause and Resume pass down to the
 * countdown, every unit and the avatar UI. TearDown runs at most once, whether reached through
 * Destroy or through Unity's OnDestroy.
 */
using UnityEngine;

/// <summary>
/// The Battle scene's driver: Start builds the fight (units from the leader's card and enemy
/// lists, the battle screen, the stage's pass condition, the countdown); Update runs units,
/// timers, the countdown and the combo window until Win or Fail shows the result.
/// </summary>
public class BattleApp : MonoBehaviour
{
    /// <summary>
    /// Update runs the fight only in Combat, and End treats Win and Fail as final.
    /// </summary>
    public enum BattleState
    {
        Ready,
        Combat,
        GameOver,
        Win,
        Fail,
    }

    /// <summary>
    /// Called by Destroy after TearDown has run.
    /// </summary>
    public delegate void DestroyCallBack();

    /// <summary>
    /// Seconds handed to CountdownManager in Start; also the first countdown text shown.
    /// </summary>
    public const float BattleTime = 90f;
    /// <summary>
    /// Length in seconds of a combo window; Update clears IsCombo once ComboPassTime reaches it.
    /// </summary>
    public const float ComboTime = 2f;
    /// <summary>
    /// Half-extents of the field, centred on the origin and checked on x and z by InBattleArea; the
    /// whole field is 16 by 8 world units.
    /// </summary>
    public const float AreaHalfWidth = 8f;
    public const float AreaHalfDepth = 4f;

    /// <summary>
    /// Set in Awake; TearDown resets it only while it still points to this object, so a newer
    /// battle's instance is not cleared.
    /// </summary>
    public static BattleApp Instance;
    /// <summary>
    /// A static field, so it outlives scene loads and keeps its value between battles.
    /// </summary>
    public static BattleModel BattleModel = BattleModel.Model_Story;

    public BattleState aBattleState = BattleState.Ready;
    public bool IsSkipBattle;
    public bool IsCombo;
    /// <summary>
    /// Update adds to this only while IsCombo is set and never zeroes it, so a new window lasts
    /// ComboTime only if this starts at 0.
    /// </summary>
    public float ComboPassTime;
    public BattleHPBarDisplayModel OurSideHpBarDisplayModel;
    public BattleHPBarDisplayModel EnemyHpBarDisplayModel;

    private TimerMgr m_TimerMgr = new TimerMgr();
    private bool m_IsPause;
    private bool m_IsAutoBattle;
    /// <summary>
    /// Makes TearDown's second call a no-op, for example when Destroy is followed by OnDestroy.
    /// </summary>
    private bool m_IsDestroyed;

    public TimerMgr TimerMgr
    {
        get { return m_TimerMgr; }
    }

    public bool IsPause
    {
        get { return m_IsPause; }
    }

    public bool IsAutoBattle
    {
        get { return m_IsAutoBattle; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ConfigFiles.Load();
        // Destroy also drops the statistics singleton, so the next GetInstance builds a fresh,
        // empty one for this fight.
        BattleStatisticalManager.GetInstance().Destroy();
        // Stored as ints; when a key is missing, our side defaults to ResidentDisplay and the
        // enemy to HurtDisplay.
        OurSideHpBarDisplayModel = (BattleHPBarDisplayModel)PlayerPrefs.GetInt("OurSideHpBarDisplayModel", (int)BattleHPBarDisplayModel.ResidentDisplay);
        EnemyHpBarDisplayModel = (BattleHPBarDisplayModel)PlayerPrefs.GetInt("EnemyHpBarDisplayModel", (int)BattleHPBarDisplayModel.HurtDisplay);
        aBattleState = BattleState.Ready;

        // The leader's cards go on the left side and the enemies on the right.
        CreateUnits(Leader.Instance.CardList, UnitSideType.Left);
        CreateUnits(Leader.Instance.EnemyList, UnitSideType.Right);
        BattleUIManager.Instance.Init();

        // The default time limit; a stage time condition set up below replaces it.
        CountdownManager.GetInstance().Init(BattleTime, 1f);
        CountdownManager.GetInstance().RegisterCallback(new CountdownManager.OnTickCallback(OnCountdownTick));
        BattleUIManager.Instance.RefreshCountdown((int)BattleTime);
        StagePassCondition condition = NewMapStageModel.GetInstance().GetStagePassCondition();
        BattleConditionManager conditions = BattleConditionManager.GetInstance();
        // A null condition means the stage adds no pass condition.
        if (condition != null)
        {
            conditions.AddCondition(condition);
        }

        // A tutorial battle's controller sits on the battle screen.
        BattleTutorialController tutorial = BattleUIManager.Instance.GetComponent<BattleTutorialController>();
        if (tutorial != null)
        {
            TutorialManager.CreateInstance();
            tutorial.SetSkipButtom();
        }

        // Combat is set before the countdown starts, so the next Update already advances the
        // fight.
        aBattleState = BattleState.Combat;
        CountdownManager.GetInstance().Start();
        AddBattleLog("battle start: " + UnitManager.GetInstance().GetInitLeftHeros().Count + " vs " + UnitManager.GetInstance().GetInitRightMonsters().Count, BattleLogType.Normal);
    }

    private void CreateUnits(System.Collections.IList cards, UnitSideType side)
    {
        // Left units go to negative x and right units to positive x.
        float sign = side == UnitSideType.Left ? -1f : 1f;
        for (int i = 0; i < cards.Count; i++)
        {
            // Three lanes per column, columns going back from the middle.
            Vector3 position = new Vector3(sign * (2f + (i / 3) * 1.5f), 0f, ((i % 3) - 1) * 1.5f);
            UnitManager.GetInstance().CreateUnit((RoleCardInfo)cards[i], side, position);
        }
    }

    private void OnCountdownTick()
    {
        // The cast truncates, so 89.7 seconds left shows as 89.
        BattleUIManager.Instance.RefreshCountdown((int)CountdownManager.GetInstance().RemainTime);
    }

    void Update()
    {
        // In Ready, GameOver, Win or Fail, or while paused, nothing advances.
        if (aBattleState != BattleState.Combat || m_IsPause)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        m_TimerMgr.OnUpdate(deltaTime);
        UnitManager.GetInstance().UpdateUnits(deltaTime);
        CountdownManager.GetInstance().UpdateX();
        if (IsCombo)
        {
            ComboPassTime += deltaTime;
            // With a deltaTime of 0.5, the window closes on the fourth frame.
            if (ComboPassTime >= ComboTime)
            {
                IsCombo = false;
            }
        }
    }

    public bool InBattleArea(Vector3 position)
    {
        // The bounds are inclusive and y is ignored, so (8, 5, -4) counts as inside.
        return Mathf.Abs(position.x) <= AreaHalfWidth && Mathf.Abs(position.z) <= AreaHalfDepth;
    }

    /// <summary>
    /// Screen position of a world point relative to the screen centre, the UI root's frame; with
    /// no main camera a world unit is 100 pixels.
    /// </summary>
    public Vector3 WorldToUIPostion(Vector3 position)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            // Without a camera, the world origin is still placed at the screen centre.
            return new Vector3(position.x * 100f, position.y * 100f, 0f);
        }
        Vector3 screen = camera.WorldToScreenPoint(position);
        // On a 1920×1080 screen, the screen point (960, 540) maps to (0, 0).
        return new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0f);
    }

    public void AddBattleLog(string content, BattleLogType type)
    {
        // Only written to the Unity console, for example "[Result] win".
        string log = "[" + type + "] " + content;
        Debug.Log(log);
    }

    public void OpenAutoBattle()
    {
        m_IsAutoBattle = true;
    }

    public void CloseAutoBattle()
    {
        m_IsAutoBattle = false;
    }

    public void Pause()
    {
        m_IsPause = true;
        CountdownManager.GetInstance().Pause();
        foreach (Unit unit in UnitManager.GetInstance().GetAllUnits())
        {
            unit.Pause();
        }
        BattleUIManager.Instance.PauseAvatarUI();
    }

    public void Resume()
    {
        m_IsPause = false;
        // After Win or Fail the countdown stays paused, as End left it; units still resume.
        if (aBattleState == BattleState.Combat)
        {
            CountdownManager.GetInstance().Resume();
        }
        foreach (Unit unit in UnitManager.GetInstance().GetAllUnits())
        {
            unit.Resume();
        }
        BattleUIManager.Instance.ResumeAvatarUI();
    }

    public void Win()
    {
        End(BattleState.Win);
    }

    public void Fail()
    {
        End(BattleState.Fail);
    }

    /// <summary>
    /// Ends the fight once: the first Win or Fail stops the countdown and shows the result.
    /// </summary>
    private void End(BattleState state)
    {
        // Only Win or Fail block the call, so a call in Ready or GameOver still ends the fight.
        if (aBattleState == BattleState.Win || aBattleState == BattleState.Fail)
        {
            return;
        }
        aBattleState = state;
        // Update also stops advancing, because the state is no longer Combat.
        CountdownManager.GetInstance().Pause();
        AddBattleLog(state == BattleState.Win ? "win" : "fail", BattleLogType.Result);
        BattleUIManager.Instance.ShowBattleResult(state == BattleState.Win);
    }

    /// <summary>
    /// Tears the battle down, then calls back (the caller leaves the scene there).
    /// </summary>
    public void Destroy(DestroyCallBack cb)
    {
        // TearDown is guarded, so the callback still runs when teardown has already happened.
        TearDown();
        if (cb != null)
        {
            cb();
        }
    }

    void OnDestroy()
    {
        TearDown();
    }

    private void TearDown()
    {
        if (m_IsDestroyed)
        {
            return;
        }
        m_IsDestroyed = true;
        m_TimerMgr.Clear();
        UnitManager.GetInstance().Destroy();
        BattleConditionManager.GetInstance().Destroy();
        CountdownManager.GetInstance().Pause();
        // Checked because the manager's Instance may already be null here.
        if (BattleUIManager.Instance != null)
        {
            BattleUIManager.Instance.Destory();
        }
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
