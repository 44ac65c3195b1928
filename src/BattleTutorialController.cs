/*
 * Starts battle tutorials from battle events. Start subscribes EventHandler to four event names
 * and schedules a one-shot timer that raises a timing event. EventHandler matches each event
 * against the inspector-edited driveDatas list to pick a step group for TutorialManager to show.
 * OnDestroy removes the same four listeners and destroys the tutorial manager. SetSkipButtom works
 * separately and adds a button that ends the battle early.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTutorialController : MonoBehaviour
{
    /// <summary>
    /// Scanned in order: the first entry whose type and targetId both match an event wins, so later
    /// duplicates are never reached.
    /// </summary>
    public List<DriveData> driveDatas;

    private GameObject m_JumpButtom;

    private void Awake()
    {       
    }

    private void Start()
    {
        LEventManager.GetInstance().AddEventListener("active_skill_release_completed", EventHandler);
        LEventManager.GetInstance().AddEventListener("eng_full", EventHandler);
        LEventManager.GetInstance().AddEventListener("dead", EventHandler);
        LEventManager.GetInstance().AddEventListener("timing", EventHandler);

        NormlTimerEvent nte = new NormlTimerEvent();
        nte.CallbackEvent = DelayTrigge_XiaoJie;
        // When the timer fires once, after 10 in the timer manager's units, DelayTrigge_XiaoJie
        // dispatches a timing event. That event takes the same listener path as real battle
        // events.
        BattleApp.Instance.TimerMgr.AddTimer(10, nte, TimerType.Once);       
    }

    public void SetSkipButtom()
    {
        GameObject go = GameObject.Find("UIRoot/BattleUi");
        m_JumpButtom = GameTools.LoadUI("Battle_Button_Jump", false);
        m_JumpButtom.transform.parent = go.transform;
        m_JumpButtom.transform.localPosition = new Vector3(-520, 300, 0);
        m_JumpButtom.transform.localScale = new Vector3(1, 1, 1);
        UIEventListener.Get(m_JumpButtom).onClick += OnClickHandler;
    }

    /// <summary>
    /// Skipping sets Time.timeScale back to 1, marks the battle as skipped and pauses it, then asks
    /// the battle UI to show the result with true.
    /// </summary>
    private void OnClickHandler(GameObject go)
    {
        Time.timeScale = 1;
        BattleApp.Instance.IsSkipBattle = true;
        BattleApp.Instance.Pause();
        BattleUIManager.Instance.ShowBattleResult(true);
    }

    void DelayTrigge_XiaoJie()
    {    
        TimeEvent timeEvent = new TimeEvent("timing");
        // Trigger id 1009 shows a tutorial only if driveDatas holds a Timing entry whose targetId
        // is 1009.
        timeEvent.TriggerId = 1009;
        LEventManager.GetInstance().DispatchEvent(timeEvent);
    }

    void OnDestroy()
    {
        LEventManager.GetInstance().RemoveEventListener("active_skill_release_completed", EventHandler);
        LEventManager.GetInstance().RemoveEventListener("eng_full", EventHandler);
        LEventManager.GetInstance().RemoveEventListener("dead", EventHandler);
        LEventManager.GetInstance().RemoveEventListener("timing", EventHandler);
        TutorialManager.Instance.Destroy();
        m_JumpButtom = null;
    }

    /// <summary>
    /// Each case turns the event into an id and searches for a matching entry. Skill and death
    /// events use the config id of the unit named by TriggerUid; timing events use TriggerId
    /// directly. On a match the step group is shown and the method returns. With no match, or an
    /// unlisted event type, nothing happens. A stepGroupId missing from StepGroupConfig.dic throws
    /// KeyNotFoundException.
    /// </summary>
    public void EventHandler(LEvent e)
    {
        int id = 0;
        switch(e.EventType)
        {
            case "eng_full":
                id = UnitManager.GetInstance().GetData((e as SkillEvent).TriggerUid).Config.id;
                foreach (DriveData driveData in driveDatas)
                {
                    if (driveData.type == BattleEventType.EngFull && driveData.targetId == id)
                    {
                        TutorialManager.Instance.Show(StepGroupConfig.dic[driveData.stepGroupId]);
                        return;
                    }
                }
                break;
            case "active_skill_release_completed":
                id = UnitManager.GetInstance().GetData((e as SkillEvent).TriggerUid).Config.id;
                foreach (DriveData driveData in driveDatas)
                {
                    if (driveData.type == BattleEventType.ActiveSkillCompleted && driveData.targetId == id)
                    {
                        TutorialManager.Instance.Show(StepGroupConfig.dic[driveData.stepGroupId]);
                        return;
                    }
                }
                break;
            case "dead":
                id = UnitManager.GetInstance().GetData((e as UnitEvent).TriggerUid).Config.id;
                foreach (DriveData driveData in driveDatas)
                {
                    if (driveData.type == BattleEventType.UnitDead && driveData.targetId == id)
                    {
                        TutorialManager.Instance.Show(StepGroupConfig.dic[driveData.stepGroupId]);
                        return;
                    }
                }
                break;
            case "timing":
                id = (e as TimeEvent).TriggerId;
                foreach (DriveData driveData in driveDatas)
                {
                    if (driveData.type == BattleEventType.Timing && driveData.targetId == id)
                    {
                        TutorialManager.Instance.Show(StepGroupConfig.dic[driveData.stepGroupId]);
                        return;
                    }
                }
                break;
        }
    }
}

/// <summary>
/// One row of the tutorial trigger table. It is serializable so it can be edited as part of
/// driveDatas in the Unity inspector.
/// </summary>
[System.Serializable]
public class DriveData
{
    public BattleEventType type;
    public int targetId;
    public int stepGroupId;
}
