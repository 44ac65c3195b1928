/// <summary>
/// A serializable record holding one integer skill level.
/// </summary>
[System.Serializable]
public class UpdateSkillItem
{
    public int SkillLevel;
}
