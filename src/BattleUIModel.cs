using System.Collections.Generic;

/// <summary>
/// Texts for the battle screen. Tip kinds: 1 dodge, 2 active skill cooling, 3 active skill
/// broken, 4 controlled, 5 about to die, 6 dead.
/// </summary>
public class BattleUIModel
{
    private static BattleUIModel m_Instance;

    public static BattleUIModel GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new BattleUIModel();
        }
        return m_Instance;
    }

    /// <summary>
    /// A random tip of this kind written for the card; without one, a tip of this kind for any
    /// card (CardId 0) of the profession; without that, an empty text.
    /// </summary>
    public string GetAvatarTips(int cardId, int profession, int kind)
    {
        List<string> ownTips = new List<string>();
        List<string> professionTips = new List<string>();
        foreach (AvatarTipsItem item in GameData.Instance.AvatarTipsDictionary.Values)
        {
            if (item.Type != kind)
            {
                continue;
            }
            if (item.CardId == cardId)
            {
                ownTips.Add(item.Content);
            }
            else if (item.CardId == 0 && item.Profession == profession)
            {
                professionTips.Add(item.Content);
            }
        }
        List<string> tips = ownTips.Count > 0 ? ownTips : professionTips;
        if (tips.Count == 0)
        {
            return string.Empty;
        }
        return tips[UnityEngine.Random.Range(0, tips.Count)];
    }
}
