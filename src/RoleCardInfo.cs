using System.Collections.Generic;

/// <summary>
/// A card as the player owns it: its table values, progress and skills.
/// </summary>
public class RoleCardInfo
{
    public int CardId;
    public string CardName;
    public int Avartor;
    public string HeadIcon;
    public string ModelName;
    public UnitType Type;
    public EnumLibrary.CardProfession Profession;
    public int SystemType;
    public int StoneId;
    public int CurLevel;
    public int QualityLevel;
    public int StarLevel;
    public int CurExp;
    public int MaxExp;
    /// <summary>
    /// Sign id of a boss whose remaining HP is reported after the battle; 0 for none.
    /// </summary>
    public int CardSignId;
    public List<CardSkillInfo> CardSkillInfo = new List<CardSkillInfo>();
    public List<int> StudySkillList = new List<int>();
    /// <summary>
    /// Command tokens used in the current battle; cleared when it ends.
    /// </summary>
    public List<int> OnceCommandList = new List<int>();

    public CardSkillInfo GetSkillInfoById(int skillId)
    {
        foreach (CardSkillInfo info in CardSkillInfo)
        {
            if (info.SkillId == skillId) return info;
        }
        return null;
    }

    /// <summary>
    /// The card row's FightValue plus FightValueGrow for each level above 1; 0 for a card the tables lack.
    /// </summary>
    public int GetFightValue()
    {
        CardPropertyItem row = GameData.Instance.CardInfoDictionary[CardId] as CardPropertyItem;
        if (row == null) return 0;
        return row.FightValue + row.FightValueGrow * (CurLevel - 1);
    }
}
