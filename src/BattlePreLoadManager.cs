/*
 * Builds a queue of unique model names from both sides' card lists, followed by the fixed battle
 * views, and loads one queued item per Update through ResManager. Start must run before Update;
 * until it does, the queue is empty, Progress reports 1 and IsAllLoad is true. Progress is the
 * share of the queue already taken off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Preload of a battle: the models of the coming battle's units (Leader's CardList and EnemyList)
/// and the battle screen's views, one item per Update, through ResManager's caches.
/// </summary>
public class BattlePreLoadManager : PreLoadInterface
{
    private static readonly string[] m_Views = { UiName.LIFE_BAR_LEFT, UiName.LIFE_BAR_RIGHT, UiName.SKILL_PROGRESS_BAR,
        "Battle_Ui_UnitAvatar", "Battle_Ui_Countdown", "Battle_Button_Pause", "Battle_Ui_Menu", "Battle_PassiveSkillTips",
        "Battle_Ui_Condition", "Prefab_HitsXn", "Prefab_Flights" };

    private List<string> m_Models = new List<string>();
    private List<string> m_Items = new List<string>();
    private int m_Total;

    public float Progress
    {
        // With 3 models and the 11 views the total is 14; after 7 Updates, Progress is 0.5.
        get { return m_Total == 0 ? 1f : (float)(m_Total - m_Items.Count) / m_Total; }
    }

    public bool IsAllLoad
    {
        get { return m_Items.Count == 0; }
    }

    public void Start()
    {
        m_Items.Clear();
        m_Models.Clear();
        AddModels(Leader.Instance.CardList);
        AddModels(Leader.Instance.EnemyList);
        m_Items.AddRange(m_Views);
        m_Total = m_Items.Count;
    }

    public void Update()
    {
        if (m_Items.Count == 0)
        {
            return;
        }
        string item = m_Items[0];
        m_Items.RemoveAt(0);
        bool isModel = m_Models.Contains(item);
        // A missing resource only logs a warning; the item still counts as loaded.
        Object res = isModel ? (Object)ResManager.GetInstance().ReqModel(item) : ResManager.GetInstance().ReqUI(item);
        if (res == null)
        {
            Debug.LogWarning("Battle preload: no " + (isModel ? "model " : "view ") + item);
        }
    }

    public void Destroy()
    {
        m_Items.Clear();
        m_Models.Clear();
    }

    private void AddModels(System.Collections.IList cards)
    {
        if (cards == null)
        {
            return;
        }
        foreach (RoleCardInfo card in cards)
        {
            // A model used by several units, on either side, is queued once.
            if (!m_Models.Contains(card.ModelName))
            {
                m_Models.Add(card.ModelName);
                m_Items.Add(card.ModelName);
            }
        }
    }
}
