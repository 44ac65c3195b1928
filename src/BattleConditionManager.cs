/*
 * Owns the battle's pass conditions and turns battle events into win or fail decisions. It is a
 * lazily created singleton that subscribes to unit death, time-up, active skill release and combo
 * events when it is constructed. AddCondition builds a condition object from the stage config and
 * hands it a callback that fails the battle. Incoming events go to the conditions whose Type
 * matches, and when no enemies remain after a death every condition is asked to approve the win.
 */
using System.Collections.Generic;

public class BattleConditionManager
{
    private static BattleConditionManager m_Instance;
    private List<BattleCondition> m_Conditions;

    private BattleConditionManager()
    {
        // EventHandler is registered for all four types and switches on the event's type string.
        LEventManager.GetInstance().AddEventListener(UnitEvent.DEAD, EventHandler);
        LEventManager.GetInstance().AddEventListener(TimeEvent.TIME_UP, EventHandler);
        LEventManager.GetInstance().AddEventListener(SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED, EventHandler);
        LEventManager.GetInstance().AddEventListener(CombosEvent.COMBOS, EventHandler);
        m_Conditions = new List<BattleCondition>();
    }

    public static BattleConditionManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new BattleConditionManager();
        }
        return m_Instance;
    }

    public void Destroy()
    {
        // This overload drops every listener for the type, not only this manager's handler.
        LEventManager.GetInstance().RemoveEventListener(UnitEvent.DEAD);
        LEventManager.GetInstance().RemoveEventListener(TimeEvent.TIME_UP);
        LEventManager.GetInstance().RemoveEventListener(SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED);
        LEventManager.GetInstance().RemoveEventListener(CombosEvent.COMBOS);
        foreach (var condition in m_Conditions)
        {
            condition.Destroy();
        }
        m_Conditions.Clear();
        // Clearing the singleton lets the next GetInstance build a fresh manager that subscribes
        // again.
        m_Instance = null;
    }

    public void AddCondition(StagePassCondition condition)
    {
        BattleCondition bc = null;
        // Condition codes other than 1, 7, 8, 9 and 10 produce no object and are skipped without
        // error.
        if (condition.cond == 1)
        {
            bc = new TimeCondition();
        }
        else if (condition.cond == 7)
        {
            bc = new ActiveSkillTriggerCountCondition();
        }
        else if (condition.cond == 8)
        {
            bc = new GameOverWithActiveSkillCondition();
        }
        else if (condition.cond == 9)
        {
            bc = new CombosCondition();
        }
        else if (condition.cond == 10)
        {
            bc = new DeadCountCondition();
        }

        if (bc != null)
        {
            bc.Init(condition, OnConditionFailInBattle);
            m_Conditions.Add(bc);
        }
    }

    private void OnConditionFailInBattle()
    {
        BattleApp.Instance.Fail();
    }

    public void EventHandler(LEvent e)
    {
        switch (e.EventType)
        {
            case UnitEvent.DEAD:
                List<Unit> units = UnitManager.GetInstance().GetInitLeftHeros();
                // Checked on every death. An empty list from GetInitLeftHeros fails the battle,
                // and an empty list from GetInitRightMonsters attempts a win with the event's
                // TriggerUid.
                if (units.Count == 0)
                {
                    BattleApp.Instance.Fail();
                }

                List<Unit> enemys = UnitManager.GetInstance().GetInitRightMonsters();
                if (enemys.Count == 0)
                {
                    Win((e as UnitEvent).TriggerUid);
                }
                JudgeInCombat((BattleConditionType.DeadCount), (e as UnitEvent).TriggerUid);
                break;
            case TimeEvent.TIME_UP:
                // The state becomes GameOver before the time-up check chooses between Win and
                // Fail.
                BattleApp.Instance.aBattleState = BattleApp.BattleState.GameOver;
                if (JudgeInTimeup())
                {
                    BattleApp.Instance.Win();
                }
                else
                {
                    BattleApp.Instance.Fail();
                }
                break;
            case SkillEvent.ACTIVE_SKILL_RELEASE_COMPLETED:
                JudgeInCombat((BattleConditionType.ActiveSkillTriggerCount), (e as SkillEvent).TriggerUid);
                break;
            case CombosEvent.COMBOS:
                JudgeInCombat((BattleConditionType.Combos));
                break;
        }
    }

    private void Win(params object[] pas)
    {
        // Judging is skipped once the battle is already won or lost, so a second trigger cannot
        // overturn the result.
        if (BattleApp.Instance.aBattleState == BattleApp.BattleState.Win || BattleApp.Instance.aBattleState == BattleApp.BattleState.Fail)
        {
            return;
        }

        if (JudgeInWin(pas))
        {
            BattleApp.Instance.Win();
        }
        else
        {
            BattleApp.Instance.Fail();
        }
    }

    public void JudgeInCombat(BattleConditionType type, params object[] pas)
    {
        foreach (var condition in m_Conditions)
        {
            if (condition.Type == type)
            {
                condition.JudgeInCombat(pas);
            }
        }
    }

    public bool JudgeInWin(params object[] pas)
    {
        bool result = true;
        foreach (var condition in m_Conditions)
        {
            // Stops at the first condition that refuses, so later conditions get no JudgeInWin
            // call and show no result.
            if (!condition.JudgeInWin(pas))
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public bool JudgeInTimeup()
    {
        foreach (var condition in m_Conditions)
        {
            condition.JudgeInTimeup();
        }
        return false;
    }
}
