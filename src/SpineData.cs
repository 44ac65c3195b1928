/// <summary>
/// A serializable record whose only field is a skill id.
/// </summary>
[System.Serializable]
public class SpineData
{
    public int SkillId;
}
