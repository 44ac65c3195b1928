/// <summary>
/// A serializable stage row; the recommended value and pass condition are kept as raw text.
/// </summary>
[System.Serializable]
public class StageItem
{
    public int StageId;
    public string RecommendFightValue;
    public string PassCondition;
}
