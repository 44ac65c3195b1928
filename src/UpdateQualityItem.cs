/// <summary>
/// A serializable record holding one integer quality level.
/// </summary>
[System.Serializable]
public class UpdateQualityItem
{
    public int QualityLevel;
}
