using System.Collections.Generic;

/// <summary>
/// A card's skill with its level and the commands built for it.
/// </summary>
public class CardSkillInfo
{
    public int SkillId;
    public string SkillName;
    public string SkillIcon;
    public int SkillLevel;
    public int SkillMaxLevel;
    public EnumLibrary.ItemQuality SkillQuality;
    public EnumLibrary.SkillType SkillType;
    public bool IsActive;
    public List<BaseCommand> Commands;
    public RoleCardInfo SkillOwner;

    /// <summary>
    /// Gives every command the skill's level.
    /// </summary>
    public void UpdateCommandLevel()
    {
        if (Commands == null) return;
        foreach (BaseCommand cmd in Commands)
        {
            cmd.CommandLevel = SkillLevel;
        }
    }

    /// <summary>
    /// A copy for one unit in battle: same values, its own newly built commands at this level, owned by the unit's card.
    /// </summary>
    public CardSkillInfo Clone(UnitPropData prop)
    {
        CardSkillInfo info = (CardSkillInfo)MemberwiseClone();
        info.SkillOwner = prop.CardInfo;
        info.Commands = CommandLibrary.GetIntance().GetCommand(GameData.Instance.SkillDictionary[SkillId].ExcuteId);
        info.UpdateCommandLevel();
        return info;
    }
}
